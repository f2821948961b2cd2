namespace ZALNERO.AUD.SettingsData.KeyboardHandling
{
    /// <summary>
    /// Called when any keypad setting changes.
    /// </summary>
    public delegate void SettingsChangedDelegate();
}
