using System;

namespace ZALNERO.Common.CommonTools.VersionTools
{
    /// <summary>
    /// Versions that carry a date: Build holds the days since 1 January 2000 and Revision half the seconds since
    /// midnight, as in assembly versions, so each fits the device's 16-bit date and time fields and later dates
    /// compare higher.
    /// </summary>
    public static class VersionHelper
    {
        private static readonly DateTime Epoch = new DateTime(2000, 1, 1);

        /// <summary>Builds hardware.firmware.date.time.</summary>
        public static Version GetVersionFromFirmware(int hardware, int firmware, DateTime date)
        {
            return new Version(hardware, firmware, (date.Date - Epoch).Days, (int)date.TimeOfDay.TotalSeconds / 2);
        }

        /// <summary>The date and time that Build and Revision of <paramref name="version"/> hold.</summary>
        public static DateTime GetDatetimeFromVersion(Version version)
        {
            return Epoch.AddDays(Math.Max(version.Build, 0)).AddSeconds(Math.Max(version.Revision, 0) * 2);
        }

        /// <summary>Formats Major, Minor, Build and Revision as {0} to {3} of <paramref name="format"/>.</summary>
        public static string FormatVersion(Version version, string format)
        {
            return string.Format(format, version.Major, version.Minor, version.Build, version.Revision);
        }
    }
}
