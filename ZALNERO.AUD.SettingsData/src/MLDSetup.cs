using ZALNERO.Common.AudiogramSuiteAndModuleInterface;

namespace ZALNERO.AUD.SettingsData
{
    /// <summary>
    /// Setup of the masking level difference test: its audiometer keypad.
    /// </summary>
    public class MLDSetup : AudiometerKeyboardSetup
    {
        public MLDSetup() : base(TestType.MLD)
        {
        }
    }
}
