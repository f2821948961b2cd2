/*
 * Finds the attached units when the window opens and lists them in the device combo box, each
 * one's hardware object kept in the item's Tag. For the selected unit it lists each firmware part
 * with its file and device versions. Loading a file into a part refreshes those versions.
 * Upgrading writes the PID and hardware version from the text boxes, then runs Send on a worker
 * thread while the unit's progress events are posted to the progress bar.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using ZALNERO.Common.CommonTools.VersionTools;
using ZALNERO.Common.FirmwareUpdate.Interfaces;
using ZALNERO.Common.FirmwareUpdate.Libra;

namespace Seldavex.TitanPlatform.FirmwareUpgradeLibra
{
    /// <summary>
    /// Lists the connected units with their versions, loads the MCU and DSP files into the selected one and sends
    /// them off the UI thread, with the progress bar following the unit's progress.
    /// </summary>
    public partial class UpgradeWindow : Window
    {
        public UpgradeWindow()
        {
            InitializeComponent();
            Search();
        }

        /// <summary>
        /// Null when nothing is selected, including an empty list; the cast holds because Search
        /// puts only LibraHardware objects in the Tags.
        /// </summary>
        LibraHardware Hardware => (LibraHardware)(devices.SelectedItem as ComboBoxItem)?.Tag;

        static string Format(Version version, string format) => version == null ? "-" : VersionHelper.FormatVersion(version, format);

        void Search()
        {
            devices.Items.Clear();
            try
            {
                foreach (LibraHardware hardware in LibraHardware.FindDevices())
                {
                    // Send runs under Task.Run, so progress arrives off the UI thread and must be
                    // posted through the dispatcher before it touches the bar.
                    hardware.ProgressChanged += value => Dispatcher.BeginInvoke(new Action(() => progress.Value = value));
                    devices.Items.Add(new ComboBoxItem { Tag = hardware, Content = $"{hardware} {Format(hardware.HardwareFirmwareVersion, hardware.VersionFormat)}" });
                }
                // Picks the last unit found; with no items this sets -1, which means no selection.
                devices.SelectedIndex = devices.Items.Count - 1;
                message.Text = devices.Items.Count == 0 ? "No device found." : "";
            }
            catch (Exception ex)
            {
                message.Text = ex.Message;
            }
            // Runs even after a failed search, so the buttons are disabled when no unit is
            // selected.
            ShowDevice();
        }

        /// <summary>Shows the file versions and the device versions of each firmware of the selected unit.</summary>
        void ShowDevice()
        {
            LibraHardware hardware = Hardware;
            loadButton.IsEnabled = upgradeButton.IsEnabled = hardware != null;
            upgrades.Items.Clear();
            if (hardware == null)
                return;
            fileVersion.Content = Format(hardware.FileFirmwareVersion, hardware.VersionFormat);
            foreach (IFirmwareUpgrade upgrade in hardware.FirmwareUpgrade)
                upgrades.Items.Add(new ListBoxItem
                {
                    Tag = upgrade,
                    Content = $"{upgrade.Name}: file {Format(upgrade.FileFirmwareVersion, upgrade.VersionFormat)}, device {Format(upgrade.HardwareFirmwareVersion, upgrade.VersionFormat)}"
                });
            upgrades.SelectedIndex = 0;
        }

        void OnSearch(object sender, RoutedEventArgs e) => Search();

        void OnDeviceChanged(object sender, SelectionChangedEventArgs e)
        {
            LibraHardware hardware = Hardware;
            pid.Text = hardware?.Pid.ToString();
            hardwareVersion.Text = hardware?.HardwareVersion?.ToString();
            // The PID and hardware version boxes are editable only when the unit reports the
            // matching SupportedChanges flag.
            pid.IsEnabled = hardware != null && hardware.SupportedChanges.HasFlag(HardwareInformationTypes.PID);
            hardwareVersion.IsEnabled = hardware != null && hardware.SupportedChanges.HasFlag(HardwareInformationTypes.HardwareVersion);
            ShowDevice();
        }

        /// <summary>Loads a file into the selected firmware; a file it refuses leaves that firmware empty.</summary>
        void OnLoadFile(object sender, RoutedEventArgs e)
        {
            if (!(upgrades.SelectedItem is ListBoxItem item))
                return;
            var upgrade = (IFirmwareUpgrade)item.Tag;
            var dialog = new OpenFileDialog { Filter = $"{upgrade.Name} (*.{upgrade.FileExtention})|*.{upgrade.FileExtention}" };
            if (dialog.ShowDialog(this) != true)
                return;
            try
            {
                using (Stream stream = File.OpenRead(dialog.FileName))
                    upgrade.Load(stream, null);
                message.Text = "";
            }
            catch (Exception ex)
            {
                // Loading null empties the firmware part, so a file that was refused does not stay
                // half loaded.
                upgrade.Load(null, null);
                message.Text = ex.Message;
            }
            // Recomputes the unit's file version from its parts before ShowDevice displays it.
            Hardware.UpdateFileVersionNumbers();
            ShowDevice();
        }

        async void OnUpgrade(object sender, RoutedEventArgs e)
        {
            LibraHardware hardware = Hardware;
            // Disabling the whole window blocks a second upgrade or a device change while Send
            // runs.
            IsEnabled = false;
            progress.Value = 0;
            try
            {
                // A bad entry throws here, before anything is sent, and the catch shows it; for
                // example, "70000" overflows a ushort.
                hardware.Pid = ushort.Parse(pid.Text);
                hardware.HardwareVersion = Version.Parse(hardwareVersion.Text);
                await Task.Run(() => hardware.Send());
                // Send can finish without finding the unit, and Detected tells the two cases
                // apart.
                message.Text = hardware.Detected ? "Upgrade done." : "No device found.";
            }
            catch (Exception ex)
            {
                message.Text = ex.Message;
            }
            // Reached after both success and failure, so the window never stays disabled.
            IsEnabled = true;
        }
    }
}
