namespace Seldavex.Common.CalibrationUiWpf.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Runtime.CompilerServices;

    using Seldavex.Common.HardwareTools.Models;

    using ZALNERO.Common.CommonWpfTools.Collections;

    /// <summary>
    /// The calibration groups of a program, the current page and whether values were changed since the last save.
    /// </summary>
    public class MenuModel : INotifyPropertyChanged
    {
        private readonly HardwareModel hardwareModel;

        private readonly Type[] allowDisconnected;

        private CalibrationControlItem currentControl;

        private bool valuesChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="MenuModel"/> class.
        /// </summary>
        /// <param name="hardwareModel">The hardware the pages are activated on.</param>
        /// <param name="allowDisconnected">The page types that may be selected while the hardware is disconnected.</param>
        public MenuModel(HardwareModel hardwareModel, Type[] allowDisconnected)
        {
            this.hardwareModel = hardwareModel;
            this.allowDisconnected = allowDisconnected ?? new Type[0];
            this.CalibrationGroups = new ObservableCollectionWithCurrent<ICalibrationGroup>(new ICalibrationGroup[0]);
        }

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets the calibration groups; Current is the group shown in the menu.
        /// </summary>
        public ObservableCollectionWithCurrent<ICalibrationGroup> CalibrationGroups { get; }

        /// <summary>
        /// Gets the pages of all groups.
        /// </summary>
        public IEnumerable<CalibrationControlItem> CalibrationControls
        {
            get { return this.CalibrationGroups.SelectMany(group => group.Controls).Where(item => item.CalibrationControl != null); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether values were changed since the last save.
        /// </summary>
        public bool ValuesChanged
        {
            get { return this.valuesChanged; }
            set
            {
                this.valuesChanged = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the current page. The old page is deactivated and the new one activated on the hardware;
        /// while disconnected only the allowed pages can be selected, and a page that fails to activate is not selected.
        /// </summary>
        public CalibrationControlItem CurrentControl
        {
            get { return this.currentControl; }
            set
            {
                ICalibrationControl control = value?.CalibrationControl;
                if (value != this.currentControl && (control == null || this.hardwareModel.IsConnected || this.allowDisconnected.Contains(control.GetType())))
                {
                    this.currentControl?.CalibrationControl.Deactivate();
                    this.currentControl = value;
                    try
                    {
                        control?.Activate(this.hardwareModel.Hardware);
                    }
                    catch (Exception exception)
                    {
                        Trace.WriteLine(exception);
                        control.Deactivate();
                        this.hardwareModel.Hardware.RunningMeasurement?.Stop();
                        this.currentControl = null;
                    }
                }

                // Raised also when refused, so a bound selector goes back to the current page.
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Adds the groups; a value change on any of their pages marks the values as changed.
        /// </summary>
        public void AddGroups(params CalibrationGroup[] groups)
        {
            foreach (CalibrationGroup group in groups)
            {
                this.CalibrationGroups.Add(group);
                foreach (ICalibrationControl control in CalibrationGroup.GetAllControls(new[] { group }))
                {
                    control.ValuesChanged += () => this.ValuesChanged = true;
                }
            }
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
