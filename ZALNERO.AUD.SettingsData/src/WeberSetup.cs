using ZALNERO.Common.AudiogramSuiteAndModuleInterface;

namespace ZALNERO.AUD.SettingsData
{
    /// <summary>
    /// Setup of the Weber test: its audiometer keypad.
    /// </summary>
    public class WeberSetup : AudiometerKeyboardSetup
    {
        public WeberSetup() : base(TestType.Weber)
        {
        }
    }
}
