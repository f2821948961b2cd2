namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>Properties of the kinds of instrument.</summary>
    public static class HardwareIdExtentions
    {
        /// <summary>Whether licence keys can be written to this kind of instrument.</summary>
        public static bool CanChangeLicense(this HardwareId hardwareId)
        {
            return hardwareId == HardwareId.Libra;
        }
    }
}
