namespace ZALNERO.AUD.SettingsData
{
    /// <summary>
    /// Asks the owner to save a factory protocol whose print template the user changed.
    /// </summary>
    public delegate void FactoryProtocolUserDefinedPrintTemplateSaveRequestDelegate();
}
