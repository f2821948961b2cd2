namespace Seldavex.TitanPlatform.CalibrationLyra.CalibrationGroups
{
    using Seldavex.Common.CalibrationUiWpf;
    using Seldavex.Common.CalibrationUiWpf.Dpoae;

    using Resources = Seldavex.TitanPlatform.CalibrationLyra.Properties.Resources;

    /// <summary>
    /// Menu group "DPOAE" with the transducer calibration of the probe output; the calibration value
    /// ranges over the Libra's 0..30 dB.
    /// </summary>
    internal class DpGroup : CalibrationGroup
    {
        public DpGroup() : base(Resources.Dpoae, new TransducerCalibration(null, true, 0, 30))
        {
        }
    }
}
