/*
 * This is the main calibration page. It shows hardware, firmware and calibration dates, and it
 * lets the user connect, write values to the device, read them back, import a calibration file and
 * export chosen DPOAE and TEOAE sets. Connection changes go through SetConnectionActive, which
 * enables or disables the controls and, on connect, fetches the calibration manager and
 * information interfaces that the later actions use. MainView registers itself through the
 * MainView property, so this control can mark values saved after a successful write and switch
 * calibration mode off when the window asks. Importing a file raises ValuesChanged after the data
 * is loaded.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Xml;
using SELDAVEX.Common.UI.Contracts;
using Seldavex.Common.CalibrationUiWpf;
using Seldavex.Common.HardwareTools.Models;
using ZALNERO.Common.CommonTools.MvvmTools;
using ZALNERO.Common.CommonTools.VersionTools;
using ZALNERO.Common.CommonWpfTools.Extentions;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Auxiliary;
using ZALNERO.Common.GeneralHardware.HardwareCalibration;
using ZALNERO.Common.GeneralHardware.Impedance;
using ZALNERO.Common.StandardCommunication;
using Microsoft.Win32;

namespace Seldavex.EclipsePlatform.CalibrationEclipseOae.Views
{
	public partial class MainControl : UserControl, ICalibrationControl
	{
		private readonly HardwareModel hardwareModel;
		/// <summary>
		/// These strings are captured from the labels' XAML content in the constructor, before
		/// ReadValues overwrites the labels. Every later read therefore formats from the original
		/// template, not from already filled text.
		/// </summary>
		private readonly String hardwareVersionString;
		private readonly String firmwareVersionString;
		private MainView mainView;
		/// <summary>
		/// These are the sets offered in the export options window. Import ignores them and always
		/// uses All.
		/// </summary>
		private static readonly ImportExportOption[] importExportOptions = {ImportExportOption.Dpoae, ImportExportOption.Teoae};
		/// <summary>
		/// Null until the first connection. SetConnectionActive(false) returns early without
		/// clearing it, so it survives a disconnect until the next connect replaces it.
		/// </summary>
		private ICalibrationManager calibrationManager;
		private ICalibrationInformation calibrationInformation;
		/// <summary>
		/// Starts as an empty delegate so that Import can raise it with no null check.
		/// </summary>
		public event ValuesChangedDelegate ValuesChanged = delegate {};

		public MainControl(HardwareModel hardwareModel)
		{
			this.hardwareModel = hardwareModel;
			InitializeComponent();
			hardwareVersionString = this.labelHardwareVersion.Content.ToString();
			firmwareVersionString = this.labelFirmwareVersion.Content.ToString();
			// Every change of IsConnected runs SetConnectionActive. ConnectionLost reaches the
			// same method through the dispatcher.
			hardwareModel.SubscribeInvoked(() => hardwareModel.IsConnected, SetConnectionActive, true);
			this.hardwareModel.Hardware.ConnectionLost += OnConnectionLost;
		}

		internal MainView MainView
		{
			set
			{
				// The window is kept so the save task can call ValuesSaved on it. Its
				// LeaveCalibrationMode event is raised when the window closes while connected.
				mainView = value;
				mainView.LeaveCalibrationMode += MainViewLeaveCalibrationMode;
			}
		}

		private void MainViewLeaveCalibrationMode()
		{
			// DspNotBootedException is swallowed so the closing window still goes on to
			// disconnect. Any other exception propagates to the caller.
			try
			{
				calibrationManager?.SetCalibrationMode(false);
			}
			catch (DspNotBootedException)
			{
			}
		}

		public void Activate(IGeneralHardware newHardware)
		{
		}

		public void Deactivate()
		{
		}

		/// <summary>
		/// The save runs on a background task while the wait dialog is shown; every failure is
		/// reported, and the finally block closes the dialog on success and on failure.
		/// </summary>
		public void Save()
		{
			IMessageDialog dialog = MessageBoxMaster.CreateMessageDialog(Seldavex.Common.CalibrationUiWpf.Properties.Resources.SavingCalibrationPleaseWait, Seldavex.Common.CalibrationUiWpf.Properties.Resources.SavingCalibration, null, System.Windows.MessageBoxImage.Information);
			Task saveTask = new Task(() =>
			{
				try
				{
					Stopwatch stopwatch = new Stopwatch();
					stopwatch.Start();
					calibrationManager.Save();
					stopwatch.Stop();
					Trace.WriteLine($"Save took: {stopwatch.ElapsedMilliseconds}ms");
					MessageBoxMaster.Show(Seldavex.Common.CalibrationUiWpf.Properties.Resources.ValuesWrittenSuccessfully, Seldavex.Common.CalibrationUiWpf.Properties.Resources.OperationSucceeded);
					// ValuesSaved updates the window, so it is queued on the UI thread instead of
					// running on the background task.
					Dispatcher.BeginInvoke(() => mainView.ValuesSaved());
				}
				catch (CalibrationInvalidException exception)
				{
					MessageBoxMaster.Show(Seldavex.Common.CalibrationUiWpf.Properties.Resources.ValidationErrorWhileSavingCalibration + exception.Message, Seldavex.Common.CalibrationUiWpf.Properties.Resources.OperationFailed, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
				}
				catch (System.IO.IOException)
				{
					// Choosing OK retries by calling Save again, which creates a new wait dialog
					// and a new task. The current dialog is still closed by the finally block.
					if (MessageBoxMaster.Show(Properties.Resources.ErrorSavingFailed, Properties.Resources.ErrorSaving, System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Error) == System.Windows.MessageBoxResult.OK)
					{
						Save();
					}
				}
				catch (Exception exception)
				{
					MessageBoxMaster.Show(exception.Message, Properties.Resources.ErrorSaving, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
				}
				finally
				{
					dialog.Close();
				}
			});
			saveTask.Start();
			dialog.Show();
		}

		/// <summary>
		/// Does nothing before a connection has supplied a manager; CommandFailedException is
		/// reported to the user, not rethrown, and false is returned.
		/// </summary>
		public Boolean Reload()
		{
			try
			{
				calibrationManager?.Reload();
			}
			catch (CommandFailedException)
			{
				MessageBoxMaster.Show(Properties.Resources.ErrorReloadMessage, Properties.Resources.ErrorReloadHeading);
				return false;
			}

			return true;
		}

		public override String ToString()
		{
			return "Main";
		}

		private void buttonConnect_Click(Object sender, EventArgs e)
		{
			hardwareModel.TryConnect();
		}

		/// <summary>
		/// The connect button is enabled exactly when the other controls are disabled. On
		/// disconnect the labels keep their last values.
		/// </summary>
		private void SetConnectionActive(Boolean active)
		{
			groupBoxVersions.IsEnabled = active;
			groupBoxCalibrationInformation.IsEnabled = active;
			buttonWriteHw.IsEnabled = active;
			buttonReadHw.IsEnabled = active;
			buttonImport.IsEnabled = active;
			buttonSave.IsEnabled = active;
			buttonConnect.IsEnabled = !active;
			if (!active)
			{
				return;
			}

			// The interfaces are fetched again on every connect, so a reconnect uses the current
			// hardware's manager.
			IGeneralHardware hardware = hardwareModel.Hardware;
			calibrationManager = hardware.GetInterface<ICalibrationManager>();
			calibrationInformation = hardware.GetInterface<ICalibrationInformation>();
			ReadValues();
		}

		private void OnConnectionLost()
		{
			// Control updates must run on the UI thread, so this one is queued on the dispatcher
			// rather than run directly.
			Dispatcher.BeginInvoke(() => SetConnectionActive(false));
		}

		private void MainControl_Load(Object sender, EventArgs e)
		{
			// The label's XAML content is the format template. It receives the major version, the
			// minor version and a date that VersionHelper derives from the assembly version.
			Version version = Assembly.GetExecutingAssembly().GetName().Version;
			DateTime datetime = VersionHelper.GetDatetimeFromVersion(version);
			labelApplicationVersion.Content = String.Format(labelApplicationVersion.Content.ToString(), version.Major, version.Minor, datetime.ToLongDateString());
		}

		private void buttonWriteHw_Click(Object sender, EventArgs e)
		{
			// Save marks the values saved once the write succeeded.
			Save();
		}

		private void buttonReadHw_Click(Object sender, EventArgs e)
		{
			// A failed reload, or one that left the device disconnected, reads no values and shows
			// no success message.
			if (!Reload() || !hardwareModel.IsConnected)
			{
				return;
			}

			ReadValues();
			MessageBoxMaster.Show(Seldavex.Common.CalibrationUiWpf.Properties.Resources.ValuesReadSuccessfully, Seldavex.Common.CalibrationUiWpf.Properties.Resources.OperationSucceeded);
		}

		private void buttonImport_Click(Object sender, EventArgs e)
		{
			var openFileDialog = new OpenFileDialog
								 {
									 Filter = Properties.Resources.CalibrationFilesFilter,
									 CheckFileExists = true,
									 DefaultExt = "cal",
									 Multiselect = false
								 };
			
			Boolean? result = openFileDialog.ShowDialog();
			if (result == false)
			{
				return;
			}

			// With XmlResolver set to null, external DTDs and entities referenced by the file are
			// not resolved while loading.
			var document = new XmlDocument { XmlResolver = null };
			document.Load(openFileDialog.FileName);
			// The whole file is imported with All, whatever sets it contains. ValuesChanged is
			// raised afterwards.
			calibrationManager.Import(document.DocumentElement, ImportExportOption.All);
			ValuesChanged();
		}

		private void buttonSave_Click(Object sender, EventArgs e)
		{
			// Cancelling the options window yields None, which ends the export before any file
			// dialog opens.
			ImportExportOption saveOptions = ShowImportExportOptionsWindows();
			if (saveOptions == ImportExportOption.None)
			{
				return;
			}

			var saveFileDialog = new SaveFileDialog
								 {
									 Filter = Properties.Resources.CalibrationFilesFilter,
									 DefaultExt = "cal",
									 OverwritePrompt = true
								 };
			Boolean? result = saveFileDialog.ShowDialog();
			if (result == false)
			{
				return;
			}

			var export = calibrationManager.Export(saveOptions);
			export.Save(saveFileDialog.FileName);
		}

		private static ImportExportOption ShowImportExportOptionsWindows()
		{
			// ToArray hands the view a copy, so the shared static array stays unchanged.
			var importExportOptionsView = new ImportExportOptionsView(importExportOptions.ToArray());
			// Any result other than OK, such as Cancel or closing the window, maps to None.
			// Otherwise the view's CheckedOptions is returned.
			return MessageBoxMaster.ShowCustom(importExportOptionsView, Seldavex.Common.CalibrationUiWpf.Properties.Resources.ChooseImportExportSet, System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.None) != System.Windows.MessageBoxResult.OK ? ImportExportOption.None : importExportOptionsView.CheckedOptions;
		}

		private void ReadValues()
		{
			// The version labels change only when the hardware offers IVersionInfo. The date
			// labels change only when an information interface was found on connect.
			IVersionInfo versionInfo = hardwareModel.GetInterface<IVersionInfo>();
			if (versionInfo != null)
			{
				// The stored template receives the hardware version and then the product name.
				labelHardwareVersion.Content = String.Format(hardwareVersionString, versionInfo.HardwareVersion, hardwareModel.Hardware.ProductName);
				labelFirmwareVersion.Content = String.Format(firmwareVersionString, versionInfo.FirmwareVersion);
			}

			if (calibrationInformation == null)
			{
				return;
			}

			labelLastCalibrationDate.Content = calibrationInformation.LastCalibrationDate.ToLongDateString();
			labelNextCalibrationDate.Content = calibrationInformation.NextCalibrationDate.ToLongDateString();
		}
	}
}
