namespace ZALNERO.AUD.SettingsData
{
    /// <summary>
    /// Settings common to all tests of a protocol. It holds nothing of its own here.
    /// </summary>
    public class CommonSetup : TestSetup
    {
    }
}
