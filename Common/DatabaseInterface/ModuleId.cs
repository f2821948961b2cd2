namespace SELDAVEX.Common.DatabaseInterface
{
    /// <summary>The modules a session or licence belongs to; the name is shown to the user.</summary>
    public enum ModuleId
    {
        Unspecified,
        Suite,
        StandardAudiometry,
        DPOAE,
        TEOAE,
        ConnectorIA,
        ConnectorAUSA,
        ConnectorITIHO,
        ConnectorAddOn,
        ReportIA,
        ReportIAOne,
        ReportAddOn
    }
}
