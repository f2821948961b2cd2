namespace Seldavex.TitanPlatform.CalibrationLibra.CalibrationGroups
{
    using Seldavex.Common.CalibrationUiWpf;

    using Resources = Seldavex.TitanPlatform.CalibrationLyra.Properties.Resources;

    /// <summary>
    /// Menu group "Hardware", shown in service mode only; it holds no calibration page.
    /// </summary>
    internal class HardwareGroup : CalibrationGroup
    {
        public HardwareGroup() : base(Resources.Hardware)
        {
        }
    }
}
