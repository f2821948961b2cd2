namespace Seldavex.Common.CalibrationUiWpf
{
    using System.Collections.Generic;

    /// <summary>
    /// A named group of calibration pages (one menu of the calibration programs).
    /// </summary>
    public interface ICalibrationGroup
    {
        /// <summary>
        /// Gets the name of the group.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the pages of the group.
        /// </summary>
        IEnumerable<CalibrationControlItem> Controls { get; }
    }
}
