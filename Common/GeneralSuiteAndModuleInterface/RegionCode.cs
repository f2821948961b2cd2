namespace ZALNERO.Common.GeneralSuiteAndModuleInterface
{
    /// <summary>
    /// Market region a protocol belongs to. A protocol whose region was never set holds
    /// (RegionCode)(-1).
    /// </summary>
    public enum RegionCode
    {
        Unknown,
        Global,
        Default,
        Europe,
        NorthAmerica,
        SouthAmerica,
        Asia,
        AsiaPacific,
        Australasia,
        MiddleEast,
        Africa,
        EMEA
    }
}
