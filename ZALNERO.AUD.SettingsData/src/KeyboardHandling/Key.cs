namespace ZALNERO.AUD.SettingsData.KeyboardHandling
{
    /// <summary>
    /// Keys of the audiometer's own keypad. Stored by name.
    /// </summary>
    public enum Key
    {
        F1,
        F2,
        F4,
        F5,
        F10,
        NumpadEnter,
        NumpadAdd,
        NumpadMinus,
        NumpadDivide
    }
}
