using ZALNERO.Common.AudiogramSuiteAndModuleInterface;

namespace ZALNERO.AUD.SettingsData
{
    /// <summary>
    /// Setup of the speech test: its audiometer keypad.
    /// </summary>
    public class SpeechSetup : AudiometerKeyboardSetup
    {
        public SpeechSetup() : base(TestType.Speech)
        {
        }
    }
}
