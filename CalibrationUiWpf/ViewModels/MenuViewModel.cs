namespace Seldavex.Common.CalibrationUiWpf.ViewModels
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    using Seldavex.Common.CalibrationUiWpf.Models;

    /// <summary>
    /// The menu of a calibration program: the groups, the pages of the selected group and the page shown.
    /// </summary>
    public class MenuViewModel : INotifyPropertyChanged
    {
        private readonly MenuModel menuModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="MenuViewModel"/> class.
        /// </summary>
        public MenuViewModel(MenuModel menuModel)
        {
            this.menuModel = menuModel;
            menuModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(MenuModel.CurrentControl))
                {
                    this.OnPropertyChanged(nameof(this.SelectedControl));
                    this.OnPropertyChanged(nameof(this.CurrentPage));
                }
            };
            ((INotifyPropertyChanged)menuModel.CalibrationGroups).PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(menuModel.CalibrationGroups.Current))
                {
                    this.OnPropertyChanged(nameof(this.SelectedGroup));
                    this.OnPropertyChanged(nameof(this.Controls));
                }
            };
        }

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets the groups.
        /// </summary>
        public IEnumerable<ICalibrationGroup> Groups
        {
            get { return this.menuModel.CalibrationGroups; }
        }

        /// <summary>
        /// Gets or sets the selected group.
        /// </summary>
        public ICalibrationGroup SelectedGroup
        {
            get { return this.menuModel.CalibrationGroups.Current; }
            set { this.menuModel.CalibrationGroups.Current = value; }
        }

        /// <summary>
        /// Gets the pages of the selected group.
        /// </summary>
        public IEnumerable<CalibrationControlItem> Controls
        {
            get { return this.SelectedGroup?.Controls.Where(item => item.CalibrationControl != null); }
        }

        /// <summary>
        /// Gets or sets the selected page; selecting activates it.
        /// </summary>
        public CalibrationControlItem SelectedControl
        {
            get { return this.menuModel.CurrentControl; }
            set { this.menuModel.CurrentControl = value; }
        }

        /// <summary>
        /// Gets the page shown.
        /// </summary>
        public object CurrentPage
        {
            get { return this.menuModel.CurrentControl?.CalibrationControl; }
        }

        private void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
