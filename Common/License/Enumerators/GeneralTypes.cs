namespace ZALNERO.Common.License.Enumerators
{
    /// <summary>The licensed modules and features of all hardware.</summary>
    public enum GeneralTypes
    {
        Invalid,
        None,
        PidP3,
        All,
        ConnectorIA,
        ReportIA,
        ConnectorAUSA,
        ReportIAOne,
        ConnectorITIHO,
        ReportAddOn,
        ConnectorAddOn,
    }
}
