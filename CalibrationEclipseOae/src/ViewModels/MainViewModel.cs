/*
 * View model for the main window: it exposes the menu model and menu view model and adds the main,
 * DPOAE and TEOAE calibration groups to the menu when constructed.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using Seldavex.Common.CalibrationUiWpf.Models;
using Seldavex.Common.CalibrationUiWpf.ViewModels;
using Seldavex.EclipsePlatform.CalibrationEclipseOae.CalibrationGroups;

namespace Seldavex.EclipsePlatform.CalibrationEclipseOae.ViewModels
{
    internal sealed class MainViewModel : INotifyPropertyChanged
    {
        private string title;

        public MainViewModel(MenuModel menuModel, MenuViewModel menuViewModel, MainGroup mainGroup, DpoaeGroup dpoaeGroup,
                             TeoaeGroup teoaeGroup)
        {
            MenuModel = menuModel;
            MenuViewModel = menuViewModel;
            // The groups are passed in a fixed order: main, DPOAE, then TEOAE.
            menuModel.AddGroups(mainGroup, dpoaeGroup, teoaeGroup);
        }

        public MenuModel MenuModel { get; }

        public MenuViewModel MenuViewModel { get; }

        public string Title
        {
            get { return title; }
            [UsedImplicitly]
            set
            {
                // Returning early on an equal value skips the notification, so bindings are not
                // refreshed needlessly.
                if (value == title) return;
                title = value;
                OnPropertyChanged();
            }
        }

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the caller's name, so a call from the Title setter raises the
        /// event for "Title".
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
