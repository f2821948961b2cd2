namespace ZALNERO.AUD.SettingsData
{
    /// <summary>
    /// Setup of the high-frequency test. It holds nothing of its own here.
    /// </summary>
    public class HighfrequencySetup : TestSetup
    {
    }
}
