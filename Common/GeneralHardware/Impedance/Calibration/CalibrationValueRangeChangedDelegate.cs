namespace ZALNERO.Common.GeneralHardware.Impedance.Calibration
{
    /// <summary>The calibration value moved against its limits.</summary>
    public delegate void CalibrationValueRangeChangedDelegate(ErrorRange range, double limit);
}
