namespace Seldavex.TitanPlatform.CalibrationLyra
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Input;

    using SELDAVEX.Common.UI;
    using SELDAVEX.Common.UI.Controls;

    using Seldavex.Common.CalibrationUiWpf;
    using Seldavex.TitanPlatform.CalibrationLyra.ViewModels;

    using ZALNERO.Common.GeneralHardware;
    using ZALNERO.Libra.Common.LibraHardware;

    /// <summary>
    /// The Lyra calibration window: creates the Libra hardware, hosts the menu and the current page, and leaves
    /// calibration mode and disconnects on close.
    /// </summary>
    public partial class MainWindow
    {
        private const string TitleHeader = "Lyra Calibration";

        private readonly IGeneralHardware hardware;

        private readonly MainViewModel mainViewModel;

        private bool connected;

        private bool valuesChanged;

        public delegate void LeaveCalibrationModeDelegate();

        /// <summary>
        /// Initializes a new instance of the <see cref="MainWindow"/> class.
        /// </summary>
        public MainWindow()
        {
            this.InitializeComponent();
            MessageBoxMaster.DialogManager = DialogManager.Instance(this);
            this.hardware = LibraHardwareCreator.CreateHardware();
            // After an unplug the window counts as disconnected, so closing does not send to the lost device.
            this.hardware.ConnectionLost += () => this.Dispatcher.BeginInvoke(() => this.ConnectionLost());
            this.mainViewModel = new MainViewModel { Hardware = this.hardware };
            this.mainViewModel.MainControl.MainWindow = this;
            foreach (ICalibrationControl control in this.mainViewModel.CalibrationControls)
            {
                control.ValuesChanged += () => this.Dispatcher.BeginInvoke(
                    () =>
                    {
                        this.valuesChanged = true;
                        this.UpdateTitle();
                    });
            }

            this.menu.ItemsSource = this.mainViewModel.GroupMenus;
            this.UpdateTitle();
        }

        /// <summary>
        /// Occurs when the window closes while connected; the main page then leaves calibration mode.
        /// </summary>
        public event LeaveCalibrationModeDelegate LeaveCalibrationMode = delegate { };

        /// <summary>
        /// Marks the values as saved.
        /// </summary>
        internal void ValuesSaved()
        {
            this.valuesChanged = false;
            this.UpdateTitle();
        }

        /// <summary>
        /// Shows that the hardware is connected.
        /// </summary>
        internal void ConnectionEstablished()
        {
            this.connected = true;
            this.UpdateTitle();
        }

        /// <summary>
        /// Shows that the hardware is not connected.
        /// </summary>
        internal void ConnectionLost()
        {
            this.connected = false;
            this.UpdateTitle();
        }

        private void UpdateTitle()
        {
            this.Title = $"{TitleHeader}{(this.valuesChanged ? "*" : "")} - {(this.connected ? Properties.Resources.Connected : Properties.Resources.NoHardware)}";
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.mainViewModel.SelectMain();
            this.contentControl.Content = this.mainViewModel.CurrentCalibrationControl;
        }

        private void menu_Click(object sender, RoutedEventArgs e)
        {
            // Only page items switch; the view model refuses other pages while disconnected.
            if (e.OriginalSource is MainMenuItem item && item.Tag is ICalibrationControl)
            {
                this.mainViewModel.GroupMenus.Current = item;
                this.contentControl.Content = this.mainViewModel.CurrentCalibrationControl;
            }
        }

        /// <summary>
        /// Asks about unsaved changes (Yes writes them, No reloads from the hardware, Cancel keeps the window open),
        /// deactivates the current page, and when connected leaves calibration mode and disconnects.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (this.valuesChanged && this.connected)
            {
                switch (MessageBoxMaster.Show(Seldavex.Common.CalibrationUiWpf.Properties.Resources.SaveChanges, Seldavex.Common.CalibrationUiWpf.Properties.Resources.SaveChangesHeader, MessageBoxButton.YesNoCancel))
                {
                    case MessageBoxResult.Yes:
                        this.mainViewModel.MainControl.Save();
                        break;
                    case MessageBoxResult.No:
                        this.mainViewModel.MainControl.Reload();
                        break;
                    case MessageBoxResult.Cancel:
                        e.Cancel = true;
                        return;
                }
            }

            this.mainViewModel.CurrentCalibrationControl?.Deactivate();
            if (this.connected)
            {
                this.LeaveCalibrationMode();
                this.hardware.Disconnect();
            }
        }

        /// <summary>
        /// Enter / Shift+Enter navigate the current page; Right/Left adjust by 1 step, Up/PageUp and Down/PageDown by 10.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!(this.mainViewModel.CurrentCalibrationControl is IShortcutControl shortcutControl))
            {
                return;
            }

            if (e.Key == Key.Return && (Keyboard.Modifiers == ModifierKeys.None || Keyboard.Modifiers == ModifierKeys.Shift))
            {
                shortcutControl.Navigate(Keyboard.Modifiers == ModifierKeys.None);
                e.Handled = true;
                return;
            }

            int step = e.Key == Key.Right ? 1 : e.Key == Key.Left ? -1 : e.Key == Key.Up || e.Key == Key.PageUp ? 10 : e.Key == Key.Down || e.Key == Key.PageDown ? -10 : 0;
            if (step != 0 && Keyboard.Modifiers == ModifierKeys.None)
            {
                shortcutControl.AdjustChange(step);
                e.Handled = true;
            }
        }
    }
}
