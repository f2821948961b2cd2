namespace ZALNERO.AUD.SettingsData.KeyboardHandling
{
    /// <summary>
    /// Called when the command list of a keypad key changes.
    /// </summary>
    public delegate void CommandListChangedDelegate();
}
