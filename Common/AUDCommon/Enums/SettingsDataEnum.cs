namespace ZALNERO.AUD.AUDCommon.Enums
{
    /// <summary>
    /// General AUD settings; each member name is the XML element that holds the setting.
    /// </summary>
    public enum SettingsDataEnum
    {
        PCShortCutKeys,
        ReportTemplates,
        HiddenIconsAUD,
        ShortCut,
        Key,
        Value,
        SymbolScheme,
        SoundFileFolder,
        MonitorOnSpeaker,
        AkuWinCompatibility,
        ProtectSettings,
        ShowInsertsSymbolsAsPhoneSymbols,
        LastActiveProtocol,
        FilterMode,
        FactoryProtocolPrintTemplates,
        HiddenProtocols
    }
}
