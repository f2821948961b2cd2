namespace ZALNERO.AUD.SettingsData
{
    /// <summary>
    /// Setup of the multifrequency test. It holds nothing of its own here.
    /// </summary>
    public class MultifrequencySetup : TestSetup
    {
    }
}
