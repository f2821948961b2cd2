namespace ZALNERO.AUD.SettingsData
{
    /// <summary>
    /// Setup of the wave speech test. It holds nothing of its own here.
    /// </summary>
    public class WaveSpeechSettingsSetup : TestSetup
    {
    }
}
