using ZALNERO.Common.AudiogramSuiteAndModuleInterface;

namespace ZALNERO.AUD.SettingsData
{
    /// <summary>
    /// Setup of the speech perception (SIQ) test: its audiometer keypad. Stored as SIQSettings.
    /// </summary>
    public class SpeechPerceptionSetup : AudiometerKeyboardSetup
    {
        public SpeechPerceptionSetup() : base(TestType.SIQ)
        {
        }
    }
}
