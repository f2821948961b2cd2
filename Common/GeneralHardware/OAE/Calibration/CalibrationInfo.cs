/*
 * Mutable per-frequency OAE calibration record returned by IDpoaeStandard: maximum SPL level,
 * calibration maximum and default calibration value.
 */
namespace ZALNERO.Common.GeneralHardware.OAE.Calibration
{
    /// <summary>The calibration of one frequency.</summary>
    public class CalibrationInfo
    {
        public int Frequency { get; set; }
        public double MaxLevelSPL { get; set; }
        public double CalibrationMax { get; set; }
        public double DefaultCalibrationValue { get; set; }
    }
}
