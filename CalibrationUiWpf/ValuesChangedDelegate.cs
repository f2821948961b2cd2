namespace Seldavex.Common.CalibrationUiWpf
{
    /// <summary>
    /// Raised by a calibration control when the user changed a calibration value.
    /// </summary>
    public delegate void ValuesChangedDelegate();
}
