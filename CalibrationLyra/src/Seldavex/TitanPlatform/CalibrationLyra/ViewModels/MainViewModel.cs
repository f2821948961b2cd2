/*
 * Builds the menu model for the calibration window. Groups are listed in a fixed order with the
 * hardware group present only in service mode. Each group becomes a top menu item whose children
 * wrap its non-null calibration controls. Selection changes in GroupMenus go through OnSelecting,
 * which refuses any non-main control while Hardware is disconnected and deactivates the old
 * control before activating the new one. ServiceMode must be set before construction, because the
 * field initializer reads it, and Hardware must be set before any selection change.
 */
using System.ComponentModel;
using System.Linq;
using SELDAVEX.Common.UI.Controls;
using ZALNERO.Common.CommonTools.CollectionTools;
using ZALNERO.Common.CommonWpfTools.Collections;
using ZALNERO.Common.GeneralHardware;
using Seldavex.Common.CalibrationUiWpf;
using Seldavex.TitanPlatform.CalibrationLibra.CalibrationGroups;
using Seldavex.TitanPlatform.CalibrationLyra.CalibrationGroups;

namespace Seldavex.TitanPlatform.CalibrationLyra.ViewModels
{
    internal sealed class MainViewModel
    {
        /// <summary>
        /// Field initializers run before the constructor body, so ServiceMode is read at
        /// construction time; with it off the HardwareGroup slot is null. MainGroup sits at index
        /// 0, which MainControl relies on.
        /// </summary>
        private readonly ICalibrationGroup[] calibrationGroups =
        {
            new MainGroup(),
            ServiceMode ? new HardwareGroup() : null,
            new GeneralGroup(ServiceMode),
            new DpGroup(),
            new TeoaeGroup()
        };

        #region ctor

        public MainViewModel()
        {
            // The filtered result replaces the field, so every later member works on the reduced
            // array.
            calibrationGroups = calibrationGroups.AllNotNull().ToArray();
            GroupMenus = new ObservableCollectionWithCurrent<MainMenuItem>(calibrationGroups.Select(CreateGroupMenu));
            GroupMenus.Selecting += OnSelecting;
        }
        #endregion

        #region Methods

        public void SelectMain()
        {
            // Takes the first child of the first group menu, expected to be MainGroup's first
            // control; an empty collection or a group without children makes this line throw.
            GroupMenus.Current = (MainMenuItem)GroupMenus.FirstOrDefault().Items[0];
        }

        /// <summary>
        /// A switch refused while disconnected leaves the old control active; otherwise the old
        /// control is deactivated before the new one is activated.
        /// </summary>
        private void OnSelecting(MainMenuItem oldItem, MainMenuItem newItem, CancelEventArgs cancelEventArgs)
        {
            // Group headers carry their ICalibrationGroup as Tag (see CreateGroupMenu), so
            // selecting one yields a control here only if that group object is itself an
            // ICalibrationControl.
            var calibrationControl = newItem?.Tag as ICalibrationControl;

            if (calibrationControl != null && !Hardware.Connected && !(calibrationControl is MainControl))
            {
                cancelEventArgs.Cancel = true;
                return;
            }

            (oldItem?.Tag as ICalibrationControl)?.Deactivate();

            if (calibrationControl == null)
                return;

            // A failed Activate deactivates the new control, cancels the switch and stops any
            // running measurement, and the exception does not leave this method; the old control
            // was already deactivated above and is not reactivated.
            try
            {
                calibrationControl.Activate(Hardware);
            }
            catch
            {
                calibrationControl.Deactivate();
                cancelEventArgs.Cancel = true;
                Hardware.RunningMeasurement?.Stop();
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Set-only; OnSelecting reads it for the connection check, Activate and stopping a
        /// measurement.
        /// </summary>
        public IGeneralHardware Hardware { private get; set; }

        /// <summary>
        /// Static so the field initializer can read it; set it before creating MainViewModel.
        /// </summary>
        public static bool ServiceMode { get; set; }

        public static bool SoakTestMode { get; set; }

        public ObservableCollectionWithCurrent<MainMenuItem> GroupMenus { get; }

        public object Current { get; set; }

        /// <summary>
        /// Relies on MainGroup being first; null when its first control is missing or is not a
        /// MainControl.
        /// </summary>
        public MainControl MainControl => calibrationGroups[0].Controls.FirstOrDefault()?.CalibrationControl as MainControl;

        public System.Collections.Generic.IEnumerable<ICalibrationControl> CalibrationControls
        {
            get { return CalibrationGroup.GetAllControls(calibrationGroups); }
        }

        public ICalibrationControl CurrentCalibrationControl
        {
            get { return GroupMenus.Current?.Tag as ICalibrationControl; }
        }
        #endregion

        /// <summary>
        /// Controls whose item or CalibrationControl is null get no entry. Each child's Tag is the
        /// control itself, which OnSelecting and CurrentCalibrationControl cast back.
        /// </summary>
        static MainMenuItem CreateGroupMenu(ICalibrationGroup calibrationGroup)
        {
            var groupMenuItem = new MainMenuItem
            {
                Header = calibrationGroup.Name,
                Tag = calibrationGroup
            };
            groupMenuItem.Items.AddRange(calibrationGroup.Controls.Where(controlItem => controlItem?.CalibrationControl != null).Select(controlItem =>
                new MainMenuItem
                {
                    Header = controlItem.Name,
                    Tag = controlItem.CalibrationControl
                }));
            return groupMenuItem;
        }
    }
}
