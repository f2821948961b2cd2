using ZALNERO.Common.GeneralSuiteAndModuleInterface;

namespace ZALNERO.SuiteCommon.SuiteCommonLibrary.Exstensions
{
    /// <summary>
    /// Display texts of the suite's enums.
    /// </summary>
    public static class Exstensions
    {
        /// <summary>
        /// The region's name as shown to the user, e.g. "North America".
        /// </summary>
        public static string AsString(this RegionCode regionCode)
        {
            switch (regionCode)
            {
                case RegionCode.MiddleEast:
                    return "Middle East";
                case RegionCode.NorthAmerica:
                    return "North America";
                case RegionCode.SouthAmerica:
                    return "South America";
                case RegionCode.AsiaPacific:
                    return "Asia Pacific";
                default:
                    return regionCode.ToString();
            }
        }
    }
}
