using ZALNERO.Common.AudiogramSuiteAndModuleInterface;

namespace ZALNERO.AUD.SettingsData
{
    /// <summary>
    /// Setup of the QuickSIN test: its audiometer keypad.
    /// </summary>
    public class QuickSinSetup : AudiometerKeyboardSetup
    {
        public QuickSinSetup() : base(TestType.QuickSIN)
        {
        }
    }
}
