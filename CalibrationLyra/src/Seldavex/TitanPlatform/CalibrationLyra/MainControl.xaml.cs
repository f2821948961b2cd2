/*
 * Runs the main calibration page for a connected device: connecting, showing hardware, firmware
 * and application versions and calibration dates, and saving, reloading, importing and exporting
 * calibration data. Activate takes the device's calibration manager and calibration information
 * interfaces and, on a first activation, calls Connect. The result of Connect enables or disables
 * the page through SetConnectionActive, which then reads the values into the labels. The hardware,
 * both interfaces and the main window are shared state, so the MainWindow setter must run before
 * Activate, because Connect reports to the window. Saving runs on a worker task behind a wait
 * dialog, and the device's ConnectionLost event is handed to the UI thread through the dispatcher.
 */
namespace Seldavex.TitanPlatform.CalibrationLyra
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;

    using SELDAVEX.Common.UI.Contracts;

    using Seldavex.Common.CalibrationUiWpf;
    using Seldavex.Common.CalibrationUiWpf.Properties;

    using ZALNERO.Common.CommonTools.VersionTools;
    using ZALNERO.Common.CommonWpfTools.Extentions;
    using ZALNERO.Common.GeneralHardware;
    using ZALNERO.Common.GeneralHardware.Auxiliary;
    using ZALNERO.Common.GeneralHardware.Calibration;
    using ZALNERO.Common.GeneralHardware.HardwareCalibration;
    using ZALNERO.Common.GeneralHardware.Impedance;
    using ZALNERO.Common.StandardCommunication;
    using ZALNERO.Libra.Common.LibraHardware;

    using Microsoft.Win32;

    /// <summary>
    /// Interaction logic for MainControl.xaml
    /// </summary>
    public partial class MainControl : ICalibrationControl 
    {
        /// <summary>
        /// Set through the internal MainWindow property; it is told when the connection is
        /// established or lost and when values are saved.
        /// </summary>
        private MainWindow mainWindow;
        /// <summary>
        /// Null before the first Activate and after Deactivate; Activate uses that null to decide
        /// whether to connect.
        /// </summary>
        private IGeneralHardware hardware;
        private ICalibrationInformation calibrationInformation;
        private ICalibrationManager calibrationManager;
        /// <summary>
        /// Format templates taken from the labels' XAML content before any label is overwritten, so
        /// every later update formats from the original pattern.
        /// </summary>
        private readonly string hardwareVersionString;
        private readonly string firmwareVersionString;

        /// <summary>
        /// Starts with an empty handler, so invoking the event needs no null check.
        /// </summary>
        public event ValuesChangedDelegate ValuesChanged = () =>
        {
            // Handle nothing
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="MainControl"/> class.
        /// </summary>
        public MainControl()
        {
            this.InitializeComponent();

            // Must run after InitializeComponent, because the labels exist only from then on.
            this.hardwareVersionString = this.labelHardwareVersion.Content.ToString();
            this.firmwareVersionString = this.labelFirmwareVersion.Content.ToString();
        }

        /// <summary>
        /// Sets the main window.
        /// </summary>
        internal MainWindow MainWindow
        {
            set
            {
                this.mainWindow = value;
                // The window's LeaveCalibrationMode event turns the device's calibration mode off
                // through MainWindowLeaveCalibrationMode.
                this.mainWindow.LeaveCalibrationMode += this.MainWindowLeaveCalibrationMode;
            }
        }

        private void MainWindowLeaveCalibrationMode()
        {
            try
            {
                // A DSP that has not booted is ignored when leaving calibration mode; any other
                // exception reaches the window's event raiser.
                this.calibrationManager.SetCalibrationMode(false);
            }
            catch (DspNotBootedException) { }
        }

        /// <summary>
        /// Activates the GUIthe specified hardware.
        /// </summary>
        /// <param name="newHardware">The hardware.</param>
        public void Activate(IGeneralHardware newHardware)
        {
            // True on the first activation or after Deactivate; only then does Activate call
            // Connect. On a later activation, the handler on the previous hardware is removed
            // first, so one device does not keep raising into this page.
            bool connect = this.hardware == null;
            if (!connect)
            {
                this.hardware.ConnectionLost -= this.hardware_ConnectionLost;
            }

            // Both interfaces come from the new hardware before it replaces the stored one, so
            // Connect and ReadValues read from the current device.
            this.calibrationManager = newHardware.GetInterface<ICalibrationManager>();
            this.calibrationInformation = newHardware.GetInterface<ICalibrationInformation>();
            newHardware.ConnectionLost += this.hardware_ConnectionLost;

            this.hardware = newHardware;

            if (connect)
            {
                this.Connect();
            }
        }

        /// <summary>
        /// Deactivations the GUI.
        /// </summary>
        public void Deactivate()
        {
            // Clearing hardware makes the next Activate count as a first activation and call
            // Connect again; that Activate subscribes ConnectionLost again.
            if (this.hardware != null)
            {
                this.hardware.ConnectionLost -= this.hardware_ConnectionLost;
            }

            this.hardware = null;
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        public void Save()
        {
            // Created on the UI thread so the worker task can close it from its finally block.
            IMessageDialog dialog = MessageBoxMaster.CreateMessageDialog(Seldavex.Common.CalibrationUiWpf.Properties.Resources.SavingCalibrationPleaseWait, Seldavex.Common.CalibrationUiWpf.Properties.Resources.SavingCalibration, null, MessageBoxImage.Information);
            // Saving runs on a worker task while the wait dialog is shown. Every failure is reported,
            // and the finally block closes the dialog on success and on failure.
            var task = new Task(
                () =>
                {
                    try
                    {
                        // A next calibration date due today or earlier is moved to one year after
                        // today. A date still in the future is kept as it is.
                        if (this.calibrationInformation.NextCalibrationDate.Date <= DateTime.Today)
                        {
                            this.calibrationInformation.NextCalibrationDate = DateTime.Today.AddYears(1);
                        }
                        // The elapsed time of the save is written to the trace output only.
                        var sw = new Stopwatch();
                        sw.Start();
                        this.calibrationManager.Save();
                        sw.Stop();
                        System.Diagnostics.Trace.WriteLine(string.Format("Save took: {0}ms", sw.ElapsedMilliseconds));
                        // This success message is shown from the worker task. ValuesSaved is
                        // queued to the dispatcher because the main window must be updated on its
                        // own thread.
                        MessageBoxMaster.Show(
                                Seldavex.Common.CalibrationUiWpf.Properties.Resources.ValuesWrittenSuccessfully,
                                Seldavex.Common.CalibrationUiWpf.Properties.Resources.OperationSucceeded,
                                MessageBoxButton.OK);
                        this.Dispatcher.BeginInvoke(
                            () =>
                            {
                                this.mainWindow.ValuesSaved();
                            });
                    }
                    catch (CalibrationInvalidException ex)
                    {
                        MessageBoxMaster.Show(
                            Seldavex.Common.CalibrationUiWpf.Properties.Resources.ValidationErrorWhileSavingCalibration + ex.Message,
                            Seldavex.Common.CalibrationUiWpf.Properties.Resources.OperationFailed,
                            MessageBoxButton.OK,
                            MessageBoxImage.Error);
                    }
                    catch (IOException)
                    {
                        // ErrorCodeSave is read as bit flags. Each set flag appends its own line
                        // directly after the header text; with the Probe and Cable flags set, two
                        // lines follow the header.
                        var messageBuilder = new StringBuilder(Properties.Resources.ErrorSavingFailed);
                        ErrorCodeSave errorCode = this.calibrationManager.ErrorCodeSave;
                        if ((errorCode & ErrorCodeSave.ProbeEeprom) != 0)
                        {
                            messageBuilder.AppendLine(Properties.Resources.ErrorCodeSave_Probe);
                        }
                        
                        if ((errorCode & ErrorCodeSave.ShoulderBoxEeprom) != 0)
                        {
                            messageBuilder.AppendLine(Properties.Resources.ErrorCodeSave_ShoulderBox);
                        }

                        if ((errorCode & ErrorCodeSave.CableEeprom) != 0)
                        {
                            messageBuilder.AppendLine(Properties.Resources.ErrorCodeSave_Cable);
                        }

                        // OK retries by calling Save again, which creates a new wait dialog and
                        // starts a new task. Cancel ends the attempt.
                        if (MessageBoxMaster.Show(
                                messageBuilder.ToString(),
                                Properties.Resources.ErrorSaving,
                                MessageBoxButton.OKCancel,
                                MessageBoxImage.Error)
                            == MessageBoxResult.OK)
                        {
                            this.Save();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any other failure shows only its message.
                        MessageBoxMaster.Show(ex.Message, Properties.Resources.ErrorSaving, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    finally
                    {
                        dialog.Close();
                    }
                });
            // The task starts before the dialog is shown. The dialog is closed only by the task's
            // finally block.
            task.Start();
            dialog.Show();
        }

        /// <summary>
        /// Reloads this instance.
        /// </summary>
        /// <returns>false when the reload failed (the failure is reported)</returns>
        public bool Reload()
        {
            // Only CommandFailedException is turned into a message and a false result; other
            // exceptions reach the caller.
            try
            {
                this.calibrationManager.Reload();
            }
            catch (CommandFailedException)
            {
                System.Windows.MessageBox.Show(Properties.Resources.ErrorReloadMessage, Properties.Resources.ErrorReloadHeading);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Converts the main control to a readable string.
        /// </summary>
        /// <returns>the main control as string</returns>
        public override string ToString()
        {
            return "Main";
        }

        private void buttonConnect_Click(object sender, EventArgs e)
        {
            this.Connect();
        }

        /// <summary>
        /// Shared by Activate and the Connect button. It returns with the page unchanged when no
        /// hardware is set.
        /// </summary>
        private void Connect()
        {
            bool connected;
            try
            {
                if (this.hardware == null)
                {
                    return;
                }

                // The page is activated again after each page switch; the Libra refuses a second
                // Connect(-1) while connected, so a connected device is kept.
                connected = this.hardware.Connected || this.hardware.Connect(-1);
            }
            catch (TimeoutException)
            {
                // On a timeout or a failed command the device is treated as not connected, so the
                // page is set inactive below.
                System.Windows.MessageBox.Show("While trying to connect to the device a timeout oucured.");
                connected = false;
            }
            catch (CommandFailedException ex)
            {
                // The command's error code is turned into text by ErrorCodeTranslator.
                System.Windows.MessageBox.Show(ErrorCodeTranslator.Translate(ex.ErrorCode));
                connected = false;
            }

            // After a connection the calibration dates are read first. A DSP boot failure or a
            // timeout disconnects, ignoring errors from Disconnect itself; the versions are then not
            // read, the main window is told the connection is lost and the page stays inactive.
            if (connected)
            {
                // The window hears of the connection before the dates are read. If reading them
                // fails, it is then told the connection is lost at the end of this method.
                this.mainWindow.ConnectionEstablished();
                try
                {
                    this.labelLastCalibrationDate.Content = this.calibrationInformation.LastCalibrationDate.ToLongDateString();
                    this.labelNextCalibrationDate.Content = this.calibrationInformation.NextCalibrationDate.ToLongDateString();
                }
                catch (DspNotBootedException)
                {
                    try
                    {
                        this.hardware.Disconnect();
                    }
                    catch (DspNotBootedException) { }
                    System.Windows.MessageBox.Show("The DSP in the device did not boot in calibration mode try to upload new firmware an connect again.");
                    connected = false;
                }
                catch (TimeoutException)
                {
                    try
                    {
                        this.hardware.Disconnect();
                    }
                    catch (DspNotBootedException) { }
                    catch (TimeoutException) { }
                    System.Windows.MessageBox.Show("While trying to boot the device in calibration mode a time out oucured.");
                    connected = false;
                }

                if (connected)
                {
                    // These labels get the raw version values first. SetConnectionActive then
                    // calls ReadValues, which replaces them with the formatted versions and the
                    // product name.
                    IVersionInfo version = this.hardware.GetInterface<IVersionInfo>();
                    this.labelHardwareVersion.Content = string.Format(this.hardwareVersionString, version.HardwareVersion);
                    this.labelFirmwareVersion.Content = string.Format(this.firmwareVersionString, version.FirmwareVersion);
                }
            }

            if (!connected)
            {
                this.mainWindow.ConnectionLost();
            }

            this.SetConnectionActive(connected);
        }

        /// <summary>
        /// Enables the version and information groups and the write, read, import and save buttons
        /// together, and the connect button in the opposite state. Values are read only when the
        /// page becomes active.
        /// </summary>
        private void SetConnectionActive(bool active)
        {
            this.groupBoxVersions.IsEnabled = active;
            this.groupBoxCalibrationInformation.IsEnabled = active;
            this.buttonWriteHw.IsEnabled = active;
            this.buttonReadHw.IsEnabled = active;
            this.buttonImport.IsEnabled = active;
            this.buttonSave.IsEnabled = active;
            this.buttonConnect.IsEnabled = !active;

            if (active)
            {
                this.ReadValues();
            }
        }

        /// <summary>
        /// Queues the change to the control's dispatcher, so the controls are updated on the UI
        /// thread whichever thread raises ConnectionLost.
        /// </summary>
        private void hardware_ConnectionLost()
        {
            this.Dispatcher.BeginInvoke(
                () =>
                {
                    this.SetConnectionActive(false);
                });
        }


        /// <summary>
        /// The label's XAML content is the format string: {0} is the assembly's major version, {1}
        /// the minor version and {2} the date VersionHelper derives from the version.
        /// </summary>
        private void MainControl_Load(object sender, EventArgs e)
        {
            Version version = Assembly.GetExecutingAssembly().GetName().Version;
            DateTime lastModified = VersionHelper.GetDatetimeFromVersion(version);

            this.labelApplicationVersion.Content = string.Format(
                this.labelApplicationVersion.Content.ToString(),
                version.Major,
                version.Minor,
                lastModified.ToLongDateString());
        }

        /// <summary>
        /// Writing to the hardware is the same operation as Save, including its wait dialog and
        /// retry prompt.
        /// </summary>
        private void buttonWriteHw_Click(object sender, EventArgs e)
        {
            // Save marks the values saved once the write succeeded.
            this.Save();
        }

        private void buttonReadHw_Click(object sender, EventArgs e)
        {
            // Reload reports its own command failure. After a failure, or with a device that is
            // gone, values are neither read nor reported as read.
            if (!this.Reload() || this.hardware.Connected == false)
            {
                return;
            }
            this.ReadValues();
            System.Windows.MessageBox.Show(
                Seldavex.Common.CalibrationUiWpf.Properties.Resources.ValuesReadSuccessfully,
                Seldavex.Common.CalibrationUiWpf.Properties.Resources.OperationSucceeded);
        }

        /// <summary>
        /// The dialog requires an existing file and allows only one to be chosen.
        /// </summary>
        private void buttonImport_Click(object sender, EventArgs e)
        {
            var importDialog = new OpenFileDialog
            {
                Filter = Properties.Resources.CalibrationFilesFilter,
                CheckFileExists = true,
                DefaultExt = "cal",
                Multiselect = false
            };

            bool? result = importDialog.ShowDialog();
            // A cancelled dialog returns without touching the device.
            if (result == false)
            {
                return;
            }

            try
            {
                // Any exception while loading the file into the device is reported as an invalid
                // file format.
                this.hardware.GetInterface<ICalibrationData>().SetAllCalibrationData(importDialog.FileName);
            }
            catch (Exception)
            {
                System.Windows.MessageBox.Show(Seldavex.Common.CalibrationUiWpf.Properties.Resources.InvalidFileFormat, Seldavex.Common.CalibrationUiWpf.Properties.Resources.InvalidFileFormatHeader);
            }
        }

        /// <summary>
        /// Exports all of the device's calibration data to the chosen file. The dialog asks before
        /// overwriting, and a cancelled dialog writes nothing.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            var saveDialog = new SaveFileDialog
            {
                Filter = Properties.Resources.CalibrationFilesFilter,
                DefaultExt = "cal",
                OverwritePrompt = true
            };

            bool? result = saveDialog.ShowDialog();
            if (result == false)
            {
                return;
            }

            this.hardware.GetInterface<ICalibrationData>().GetAllCalibrationData(saveDialog.FileName);
        }

        /// <summary>
        /// Both parts are optional: without a version interface or calibration information, that
        /// group of labels keeps its current content.
        /// </summary>
        private void ReadValues()
        {
            IVersionInfo versionInfo = this.hardware.GetInterface<IVersionInfo>();
            if (versionInfo != null)
            {
                // The pattern pads the second part to two digits and the third to four. If the
                // version parts are passed in order, parts 1, 2 and 3 give "1.02.0003".
                string versionText = VersionHelper.FormatVersion(versionInfo.HardwareVersion, "{0:#}.{1:00}.{2:0000}");
                // The hardware template takes the formatted version as {0} and the product name as
                // {1}.
                this.labelHardwareVersion.Content = string.Format(this.hardwareVersionString, versionText, this.hardware.ProductName);
                // The firmware pattern has a fourth part, also padded to four digits.
                versionText = VersionHelper.FormatVersion(versionInfo.FirmwareVersion, "{0:#}.{1:00}.{2:0000}.{3:0000}");
                this.labelFirmwareVersion.Content = string.Format(this.firmwareVersionString, versionText);
            }

            if (this.calibrationInformation != null)
            {
                this.labelLastCalibrationDate.Content = this.calibrationInformation.LastCalibrationDate.ToLongDateString();
                this.labelNextCalibrationDate.Content = this.calibrationInformation.NextCalibrationDate.ToLongDateString();
            }
        }
    }
}
