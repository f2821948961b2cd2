namespace Seldavex.Common.CalibrationUiWpf
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// A named group of calibration pages; each page is listed under its ToString().
    /// </summary>
    public class CalibrationGroup : ICalibrationGroup
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CalibrationGroup"/> class.
        /// </summary>
        /// <param name="name">The group name.</param>
        /// <param name="controls">The pages; null entries are kept and skipped by the menus.</param>
        public CalibrationGroup(string name, params ICalibrationControl[] controls)
        {
            this.Name = name;
            this.Controls = controls.Select(control => new CalibrationControlItem(control)).ToArray();
        }

        /// <inheritdoc />
        public string Name { get; }

        /// <inheritdoc />
        public IEnumerable<CalibrationControlItem> Controls { get; }

        /// <summary>
        /// Gets every page of the groups.
        /// </summary>
        public static IEnumerable<ICalibrationControl> GetAllControls(IEnumerable<ICalibrationGroup> groups)
        {
            return groups.SelectMany(group => group.Controls).Select(item => item.CalibrationControl).Where(control => control != null);
        }
    }
}
