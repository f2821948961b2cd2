using ZALNERO.Common.AudiogramSuiteAndModuleInterface;

namespace ZALNERO.AUD.SettingsData
{
    /// <summary>
    /// Setup of the SISI test: its audiometer keypad.
    /// </summary>
    public class SISISetup : AudiometerKeyboardSetup
    {
        public SISISetup() : base(TestType.SISIExecution)
        {
        }
    }
}
