namespace Seldavex.Common.CalibrationUiWpf
{
    /// <summary>
    /// A calibration page with the name it is listed under.
    /// </summary>
    public class CalibrationControlItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CalibrationControlItem"/> class.
        /// </summary>
        public CalibrationControlItem(ICalibrationControl calibrationControl)
        {
            this.CalibrationControl = calibrationControl;
            this.Name = calibrationControl?.ToString();
        }

        /// <summary>
        /// Gets the name of the page.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the page.
        /// </summary>
        public ICalibrationControl CalibrationControl { get; }

        /// <inheritdoc />
        public override string ToString()
        {
            return this.Name;
        }
    }
}
