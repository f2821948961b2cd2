namespace Seldavex.Common.CalibrationUiWpf
{
    using ZALNERO.Common.GeneralHardware;

    /// <summary>
    /// A calibration page of the calibration programs.
    /// </summary>
    public interface ICalibrationControl
    {
        /// <summary>
        /// Occurs when the user changed a calibration value.
        /// </summary>
        event ValuesChangedDelegate ValuesChanged;

        /// <summary>
        /// Activates the page on the hardware (starts its calibration measurement).
        /// </summary>
        void Activate(IGeneralHardware hardware);

        /// <summary>
        /// Deactivates the page (stops its calibration measurement).
        /// </summary>
        void Deactivate();
    }
}
