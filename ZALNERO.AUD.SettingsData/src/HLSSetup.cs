using ZALNERO.Common.AudiogramSuiteAndModuleInterface;

namespace ZALNERO.AUD.SettingsData
{
    /// <summary>
    /// Setup of the HLS test: its audiometer keypad.
    /// </summary>
    public class HLSSetup : AudiometerKeyboardSetup
    {
        public HLSSetup() : base(TestType.HLS)
        {
        }
    }
}
