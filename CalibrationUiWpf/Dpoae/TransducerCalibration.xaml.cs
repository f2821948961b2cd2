/*
 * Keeps an ITransducerCalibration measurement in step with the page's output, frequency and value
 * controls. Activate creates the measurement through a CalibrationController, subscribes to its
 * events, sets the selected output and frequency, starts it and shows the stored values.
 * Deactivate stops it and clears the field, after which the selection and value handlers return at
 * once. A combo box change reconfigures the measurement and shows its values again. A slider
 * change writes CalibrationValue and raises ValuesChanged, and the gain button recalculates the
 * microphone gain. Navigate and AdjustChange let the host window drive the frequency list and the
 * value from the keyboard.
 */
namespace Seldavex.Common.CalibrationUiWpf.Dpoae
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    using ZALNERO.Common.GeneralHardware;
    using ZALNERO.Common.GeneralHardware.OAE.Calibration;
    using ZALNERO.Common.Logic.Tools;

    /// <summary>
    /// DPOAE probe transducer calibration page: adjusts the calibration value of an output at a frequency and
    /// calculates the probe microphone gain through the hardware's OAE <see cref="ITransducerCalibration"/>.
    /// </summary>
    public partial class TransducerCalibration : UserControl, ICalibrationControl, IShortcutControl
    {
        /// <summary>
        /// The frequencies the transducer calibration accepts.
        /// </summary>
        private static readonly int[] Frequencies = { 125, 250, 500, 750, 1000, 1500, 2000, 3000, 4000, 6000, 8000 };

        /// <summary>
        /// Activate on the controller stops the previous measurement before it creates a new one,
        /// so activating the page again leaves only one running.
        /// </summary>
        private readonly CalibrationController calibrationController = new CalibrationController();

        private readonly string name;

        private readonly string calibrationLevelText;

        private readonly string storedMicFormat;

        private ITransducerCalibration measurement;

        /// <summary>
        /// Set while ShowValues writes the measurement's value into the slider, so that write is
        /// not sent back as a user change.
        /// </summary>
        private bool updating;

        static TransducerCalibration()
        {
            // Runs before any instance, so the output wrappers added in the constructor get their
            // display texts from this library's resources.
            EnumWrapper<OutputTransducer>.SetResourceManager(Properties.Resources.ResourceManager);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TransducerCalibration"/> class.
        /// </summary>
        /// <param name="name">The name the page is listed under; null for the default name.</param>
        /// <param name="singleOutput">true to offer only the ipsilateral probe output, false to offer both probe channels.</param>
        /// <param name="minimumValue">The smallest calibration value in dB.</param>
        /// <param name="maximumValue">The largest calibration value in dB.</param>
        public TransducerCalibration(string name, bool singleOutput, int minimumValue, int maximumValue)
        {
            this.InitializeComponent();
            this.name = name;
            // The XAML label texts are kept as format strings, because ShowValues replaces the
            // label content.
            this.calibrationLevelText = this.labelCalibrationLevel.Content.ToString();
            this.storedMicFormat = this.labelStoredMic.Content.ToString();
            // The slider clamps its value to this range, so keyboard or button steps stop at the
            // limits, for example 0..30 dB for the Libra DPOAE group.
            this.adjustControlCalibration.Minimum = minimumValue;
            this.adjustControlCalibration.Maximum = maximumValue;
            this.comboBoxOutput.Items.Add(new EnumWrapper<OutputTransducer>(OutputTransducer.ProbeIpsi));
            if (!singleOutput)
            {
                this.comboBoxOutput.Items.Add(new EnumWrapper<OutputTransducer>(OutputTransducer.ProbeCh2));
            }

            foreach (int frequency in Frequencies)
            {
                this.comboBoxFrequency.Items.Add(frequency);
            }

            // The measurement is still null here, so these selections do not reach
            // comboBox_SelectionChanged's configuration code.
            this.comboBoxOutput.SelectedIndex = 0;
            // Picks 1000 Hz, which is index 4 of Frequencies.
            this.comboBoxFrequency.SelectedIndex = Array.IndexOf(Frequencies, 1000);
        }

        /// <inheritdoc />
        public event ValuesChangedDelegate ValuesChanged = () => { };

        /// <inheritdoc />
        public void Activate(IGeneralHardware hardware)
        {
            this.measurement = this.calibrationController.Activate<ITransducerCalibration>(hardware);
            this.measurement.ProbeMichrophoneResult += this.OnProbeMichrophoneResult;
            this.measurement.ProbeMichrophoneGainOutOfRange += OnProbeMichrophoneGainOutOfRange;
            this.measurement.Output = (OutputTransducer)(EnumWrapper<OutputTransducer>)this.comboBoxOutput.SelectedItem;
            this.measurement.Frequency = (int)this.comboBoxFrequency.SelectedItem;
            // Started only after output and frequency are set, so it runs with the shown
            // selection.
            this.measurement.Start();
            this.ShowValues();
        }

        /// <inheritdoc />
        public void Deactivate()
        {
            // The stopped measurement raises no more events and the next Activate creates a new one.
            this.calibrationController.Deactivate();
            this.measurement = null;
        }

        /// <inheritdoc />
        public void Navigate(bool goForward)
        {
            // The list wraps around. Forward from 8000 (index 10) gives (10+1)%11 = 0, which is
            // 125. Backward from index 0 gives (0+10)%11 = 10.
            CalibrationController.Navigate(goForward, this.comboBoxFrequency);
        }

        /// <inheritdoc />
        public void AdjustChange(int step)
        {
            // Each step is 0.1 dB, so the window's ±1 and ±10 keys change the value by 0.1 or 1.0
            // dB.
            this.adjustControlCalibration.Change(step);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return this.name ?? Properties.Resources.TransducerCalibration;
        }

        private static void OnProbeMichrophoneGainOutOfRange(ErrorRange errorRange, double limit)
        {
            // Any range other than below the minimum is reported as too high.
            string message = errorRange == ErrorRange.BelowAbsolutNormMinimum
                ? Properties.Resources.WarningGainIsToLow
                : Properties.Resources.WarningGainIsToHigh;
            MessageBoxMaster.Show(string.Format(message, limit), Properties.Resources.Warning, MessageBoxButton.OK);
        }

        private void ShowValues()
        {
            this.labelCalibrationLevel.Content = string.Format(this.calibrationLevelText, this.measurement.CalibrationLevel);
            this.labelStoredMic.Content = string.Format(this.storedMicFormat, this.measurement.Gain);
            this.updating = true;
            this.adjustControlCalibration.Value = this.measurement.CalibrationValue;
            this.updating = false;
        }

        private void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.measurement == null)
            {
                return;
            }

            this.measurement.Output = (OutputTransducer)(EnumWrapper<OutputTransducer>)this.comboBoxOutput.SelectedItem;
            this.measurement.Frequency = (int)this.comboBoxFrequency.SelectedItem;
            // Both settings are written first, so the measurement is reconfigured once for the new
            // pair.
            this.measurement.UpdateConfiguration();
            this.ShowValues();
        }

        private void adjustControlCalibration_ValueChanged(object sender, EventArgs e)
        {
            if (this.updating || this.measurement == null)
            {
                return;
            }

            double value = this.adjustControlCalibration.Value;
            // The tolerance ignores rounding-only differences, for example 12.3 against
            // 12.3000001. It also keeps a value equal to the stored one from raising
            // ValuesChanged.
            if (Math.Abs(value - this.measurement.CalibrationValue) > .0001d)
            {
                this.measurement.CalibrationValue = value;
                this.ValuesChanged();
            }
        }

        private void buttonCalculateGain_Click(object sender, RoutedEventArgs e)
        {
            this.measurement.CalculateGain();
            this.labelStoredMic.Content = string.Format(this.storedMicFormat, this.measurement.Gain);
            // Reports the new gain as a change, so a ValuesChanged listener counts the values as
            // unsaved.
            this.ValuesChanged();
        }

        private void OnProbeMichrophoneResult(double gain)
        {
            // Raised on the device's event thread.
            this.Dispatcher.BeginInvoke(() => this.meterControlMicLevel.Value = gain);
        }
    }
}
