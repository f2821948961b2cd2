/*
 * This is the main calibration window. It hosts MainControl and the group menu, and its title
 * shows whether values have unsaved changes and whether the hardware is connected. On load it
 * selects the first group and control and tries to connect. On close it offers to save or discard,
 * deactivates the current control and, if connected, raises LeaveCalibrationMode before
 * disconnecting. Ctrl+S saves, and the navigation and step keys are forwarded to controls that
 * implement IShortcutControl.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SELDAVEX.Common.UI;
using Seldavex.Common.CalibrationUiWpf;
using Seldavex.Common.CalibrationUiWpf.Models;
using Seldavex.Common.HardwareTools.Models;
using Seldavex.EclipsePlatform.CalibrationEclipseOae.ViewModels;
using ZALNERO.Common.CommonTools.MvvmTools;
using ZALNERO.Common.CommonWpfTools;
using ZALNERO.Common.CommonWpfTools.Converters;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.StandardCommunication.Tools;

namespace Seldavex.EclipsePlatform.CalibrationEclipseOae.Views
{
	internal sealed partial class MainView : Window
	{
		public delegate void LeaveCalibrationModeDelegate();

		private const String TitleHeader = "Eclipse OAE Calibration";

		private readonly MainControl mainControl;
		private readonly MainViewModel mainViewModel;
		private readonly HardwareModel hardwareModel;
		private readonly MenuModel menuModel;

		public event LeaveCalibrationModeDelegate LeaveCalibrationMode = delegate {};

		public MainView(Boolean serviceMode, MainControl mainControl, HardwareModel hardwareModel, MenuModel menuModel, MainViewModel mainViewModel)
		{
			this.hardwareModel = hardwareModel;
			this.mainControl = mainControl;
			this.menuModel = menuModel;
			this.mainViewModel = mainViewModel;

			UiHelper.SetCultureInfo();
			// Enum display names are looked up first in this assembly's resources, then in the
			// shared calibration UI resources.
			ResourceEnumConverter.ResourceManagers = new[]
													 {
														 Properties.Resources.ResourceManager,
														 Seldavex.Common.CalibrationUiWpf.Properties.Resources.ResourceManager
													 };
			DataContext = mainViewModel;
			InitializeComponent();
			// MessageBoxMaster dialogs, including those shown by MainControl, go through a dialog
			// manager created for this window.
			MessageBoxMaster.DialogManager = DialogManager.Instance(this);
			// In service mode, hardware logging is switched on, but only when the hardware offers
			// ILoggerManager.
			if (serviceMode)
			{
				IGeneralHardware hardware = hardwareModel.Hardware;
				if (hardware.GetInterface<ILoggerManager>() != null)
				{
					hardware.GetInterface<ILoggerManager>().EnableLogging = true;
				}
			}

			// Registering the window lets MainControl subscribe to LeaveCalibrationMode and call
			// ValuesSaved later.
			mainControl.MainView = this;

			// The title is recomputed whenever the unsaved flag or the connection state changes.
			menuModel.SubscribeInvoked(() => menuModel.ValuesChanged, e => UpdateTitle(), true);
			hardwareModel.SubscribeInvoked(() => hardwareModel.IsConnected, e => UpdateTitle(), true);
		}

		internal void ValuesSaved()
		{
			menuModel.ValuesChanged = false;
			UpdateTitle();
		}

		private void UpdateTitle()
		{
			// Unsaved values while connected give "Eclipse OAE Calibration* - Connected". Saved
			// values while disconnected give "Eclipse OAE Calibration - Disconnected".
			mainViewModel.Title = $"{TitleHeader}{(menuModel.ValuesChanged ? "*" : "")} - {(hardwareModel.IsConnected ? "Connected" : "Disconnected")}";
		}

		private void MainForm_FormClosing(Object sender, CancelEventArgs cancelEventArgs)
		{
			// Cancel in the save prompt keeps the window open. Yes, No or no prompt at all let the
			// close proceed.
			if (PromptSaveChanges() == MessageBoxResult.Cancel)
			{
				cancelEventArgs.Cancel = true;
				return;
			}

			menuModel.CurrentControl?.CalibrationControl.Deactivate();
			if (!hardwareModel.IsConnected)
			{
				return;
			}

			// Calibration mode is left while the connection still exists. The MainControl handler
			// calls SetCalibrationMode(false) on the device's manager.
			LeaveCalibrationMode();
			hardwareModel.Disconnect();
		}

		private void buttonCancel_Click(Object sender, EventArgs e)
		{
			Close();
		}

		private MessageBoxResult PromptSaveChanges()
		{
			// With no unsaved changes the user is not asked, and OK lets the close go ahead.
			if (!menuModel.ValuesChanged)
			{
				return MessageBoxResult.OK;
			}

			MessageBoxResult result = MessageBoxMaster.Show(Seldavex.Common.CalibrationUiWpf.Properties.Resources.SaveChanges, Seldavex.Common.CalibrationUiWpf.Properties.Resources.SaveChangesHeader, MessageBoxButton.YesNoCancel);

			// Yes saves and No discards by reloading the device's values. In both cases the flag
			// is cleared at once, even though the save itself finishes later on a background task.
			switch (result)
			{
				case MessageBoxResult.Yes:
					SaveCalibration();
					menuModel.ValuesChanged = false;
					break;
				case MessageBoxResult.No:
					menuModel.ValuesChanged = false;
					mainControl.Reload();
					break;
			}

			return result;
		}

		private void buttonOK_Click(Object sender, EventArgs e)
		{
			if (menuModel.ValuesChanged)
			{
				SaveCalibration();
			}

			// Clearing the flag here means the closing handler that follows does not prompt again.
			menuModel.ValuesChanged = false;
			Close();
		}

		private void buttonSave_Click(Object sender, EventArgs e)
		{
			// The save marks the values saved once the write succeeded.
			if (menuModel.ValuesChanged)
			{
				SaveCalibration();
			}

			UpdateTitle();
		}

		private void SaveCalibration()
		{
			// The current control is deactivated around the save and then reactivated with the
			// current hardware as soon as mainControl.Save returns.
			ICalibrationControl currentControl = menuModel.CurrentControl?.CalibrationControl;
			currentControl?.Deactivate();
			mainControl.Save();
			currentControl?.Activate(hardwareModel.Hardware);
		}

		private void MainForm_Load(Object sender, EventArgs e)
		{
			// Selects the first group and the first control, or null if there are none, then
			// starts a connection attempt.
			menuModel.CalibrationGroups.Current = menuModel.CalibrationGroups.FirstOrDefault();
			menuModel.CurrentControl = menuModel.CalibrationControls.FirstOrDefault();
			hardwareModel.TryConnect();
		}

		private void Window_PreviewKeyDown(Object sender, KeyEventArgs e)
		{
			// No shortcut is handled while the window content is disabled.
			if (Content is FrameworkElement content && !content.IsEnabled)
			{
				return;
			}

			// Only Ctrl+S with no other modifier saves. S with any other modifier combination is
			// left for normal input.
			if (e.Key == Key.S)
			{
				if (Keyboard.Modifiers != ModifierKeys.Control)
				{
					return;
				}

				if (menuModel.ValuesChanged)
				{
					SaveCalibration();
				}

				e.Handled = true;

				return;
			}

			// The remaining keys go only to a current control that implements IShortcutControl.
			if (!(menuModel.CurrentControl?.CalibrationControl is IShortcutControl shortcutControl))
			{
				return;
			}

			// Return is consumed only with no modifier or with Shift alone. Any other combination
			// stays unhandled and never reaches the step keys.
			if (e.Key == Key.Return)
			{
				switch (Keyboard.Modifiers)
				{
					case ModifierKeys.None:
						shortcutControl.Navigate(true);
						e.Handled = true;
						return;
					case ModifierKeys.Shift:
						shortcutControl.Navigate(false);
						e.Handled = true;
						return;
				}

				return;
			}

			// Zero means the key is not a step key or a modifier is held, so the key passes
			// through.
			Int32 adjust = GetAdjustValue(e.Key);
			if (adjust == 0)
			{
				return;
			}

			shortcutControl.AdjustChange(adjust);
			e.Handled = true;
		}

		/// <summary>
		/// The steps are Right +1, Left -1, Up or PageUp +10, and Down or PageDown -10. Each
		/// applies only when no modifier is held.
		/// </summary>
		private static Int32 GetAdjustValue(Key key)
		{
			if (Keyboard.Modifiers != ModifierKeys.None)
			{
				return 0;
			}

			switch (key)
			{
				case Key.Right:
					return 1;
				case Key.Left:
					return -1;
				case Key.PageUp:
				case Key.Up:
					return 10;
				case Key.PageDown:
				case Key.Down:
					return -10;
				default:
					return 0;
			}
		}
	}
}
