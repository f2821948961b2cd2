using ZALNERO.Common.AudiogramSuiteAndModuleInterface;

namespace ZALNERO.AUD.SettingsData
{
    /// <summary>
    /// Setup of the MHA test: its audiometer keypad.
    /// </summary>
    public class MHASetup : AudiometerKeyboardSetup
    {
        public MHASetup() : base(TestType.MHA)
        {
        }
    }
}
