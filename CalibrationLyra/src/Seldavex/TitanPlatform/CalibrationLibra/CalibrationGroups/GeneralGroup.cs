namespace Seldavex.TitanPlatform.CalibrationLibra.CalibrationGroups
{
    using Seldavex.Common.CalibrationUiWpf;
    using Seldavex.TitanPlatform.CalibrationLibra.General;

    using Resources = Seldavex.TitanPlatform.CalibrationLyra.Properties.Resources;

    /// <summary>
    /// Menu group "General" with the click monitor (probe microphone) calibration.
    /// </summary>
    internal class GeneralGroup : CalibrationGroup
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GeneralGroup"/> class.
        /// </summary>
        /// <param name="serviceMode">Whether the program runs in service mode; the click monitor calibration is offered in both modes.</param>
        public GeneralGroup(bool serviceMode) : base(Resources.General, new ClickMonitorCalibration())
        {
        }
    }
}
