namespace Seldavex.Common.CalibrationUiWpf.Teoae
{
    using System;
    using System.Windows;
    using System.Windows.Controls;


    using ZALNERO.Common.GeneralHardware;
    using ZALNERO.Common.GeneralHardware.Auxiliary.Calibration;
    using ZALNERO.Common.GeneralHardware.TEOAE.Calibration;
    using ZALNERO.Common.Logic.Tools;

    using SignalType = ZALNERO.Common.GeneralHardware.TEOAE.Calibration.SignalType;

    /// <summary>
    /// TEOAE calibration page: adjusts the calibration value of the TEOAE stimulus per signal and calculates the probe
    /// microphone gain through the hardware's <see cref="ITeoaeCalibration"/>.
    /// </summary>
    public partial class TeoaeCalibration : UserControl, ICalibrationControl, IShortcutControl
    {
        /// <summary>
        /// Hands out the measurement in Activate and stops it in Deactivate.
        /// </summary>
        private readonly CalibrationController calibrationController = new CalibrationController();

        /// <summary>
        /// The XAML text is kept as a composite format string. The gain goes into its {0}.
        /// </summary>
        private readonly string storedMicFormat;

        private ITeoaeCalibration measurement;

        /// <summary>
        /// True while the handler copies the measurement's value into the adjust control, so that
        /// copy is not reported as a change.
        /// </summary>
        private bool updating;

        /// <summary>
        /// Runs before the first instance, so the SignalType wrappers below already use these
        /// resources.
        /// </summary>
        static TeoaeCalibration()
        {
            EnumWrapper<SignalType>.SetResourceManager(Properties.Resources.ResourceManager);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TeoaeCalibration"/> class.
        /// </summary>
        public TeoaeCalibration()
        {
            this.InitializeComponent();
            this.storedMicFormat = this.labelStoredMic.Content.ToString();
            // SignalType is the TEOAE calibration type through the alias, not the Auxiliary one.
            // Items follow declaration order, so index 0 is the first value.
            foreach (SignalType signal in Enum.GetValues(typeof(SignalType)))
            {
                this.comboBoxSignal.Items.Add(new EnumWrapper<SignalType>(signal));
            }
        }

        /// <inheritdoc />
        public event ValuesChangedDelegate ValuesChanged = () => { };

        /// <inheritdoc />
        public void Activate(IGeneralHardware hardware)
        {
            this.measurement = this.calibrationController.Activate<ITeoaeCalibration>(hardware);
            this.measurement.ProbeMichrophoneResult += this.OnProbeMichrophoneResult;
            this.measurement.ProbeMichrophoneGainOutOfRange += OnProbeMichrophoneGainOutOfRange;
            // The measurement is assigned first so the handler's null check passes. Setting index
            // 0 raises the handler. If 0 is already selected no change event fires, so the handler
            // is called directly.
            if (this.comboBoxSignal.SelectedIndex != 0)
            {
                this.comboBoxSignal.SelectedIndex = 0;
            }
            else
            {
                this.comboBoxSignal_SelectionChanged(null, null);
            }
        }

        /// <inheritdoc />
        public void Deactivate()
        {
            // The stopped measurement raises no more events and the next Activate creates a new one.
            this.calibrationController.Deactivate();
            // With no measurement, the selection and value handlers ignore input until the next
            // Activate.
            this.measurement = null;
        }

        /// <inheritdoc />
        public void Navigate(bool goForward)
        {
            CalibrationController.Navigate(goForward, this.comboBoxSignal);
        }

        /// <inheritdoc />
        public void AdjustChange(int step)
        {
            this.adjustControlCalibration.Change(step);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return Properties.Resources.TeoaeCalibration;
        }

        private static void OnProbeMichrophoneGainOutOfRange(ErrorRange errorRange, double limit)
        {
            // Static because it uses no page state. The limit fills {0} of the warning text.
            string message = errorRange == ErrorRange.Below ? Properties.Resources.WarningGainIsToLow : Properties.Resources.WarningGainIsToHigh;
            MessageBoxMaster.Show(string.Format(message, limit), Properties.Resources.Warning, MessageBoxButton.OK);
        }

        private void comboBoxSignal_SelectionChanged(object sender, EventArgs e)
        {
            // SelectedItem is null while no signal is selected, before Activate picks index 0.
            if (this.measurement == null || this.comboBoxSignal.SelectedItem == null)
            {
                return;
            }

            // The signal is changed between Stop and Start, so the measurement restarts with the
            // new signal.
            this.measurement.Stop();
            this.measurement.Signal = (SignalType)(EnumWrapper<SignalType>)this.comboBoxSignal.SelectedItem;
            this.measurement.Start();
            // Read after Start, so the gain and value belong to the selected signal.
            this.labelStoredMic.Content = string.Format(this.storedMicFormat, this.measurement.Gain);
            // Suppresses adjustControlCalibration_ValueChanged so that showing a value does not
            // raise ValuesChanged.
            this.updating = true;
            this.adjustControlCalibration.Value = this.measurement.CalibrationValue;
            this.updating = false;
        }

        private void adjustControlCalibration_ValueChanged(object sender, EventArgs e)
        {
            if (this.updating || this.measurement == null)
            {
                return;
            }

            double value = this.adjustControlCalibration.Value;
            // Ignores differences up to 0.0001. For example, 2.50001 against 2.5 is skipped.
            if (Math.Abs(value - this.measurement.CalibrationValue) > .0001d)
            {
                this.measurement.CalibrationValue = value;
                this.ValuesChanged();
            }
        }

        private void buttonCalculateGain_Click(object sender, RoutedEventArgs e)
        {
            this.measurement.CalculateGain();
            // CalculateGain changes Gain, so the label is rebuilt from the stored format.
            this.labelStoredMic.Content = string.Format(this.storedMicFormat, this.measurement.Gain);
            this.ValuesChanged();
        }

        private void OnProbeMichrophoneResult(double gain)
        {
            // Raised on the device's event thread.
            this.Dispatcher.BeginInvoke(() => this.meterControlMicLevel.Value = gain);
        }
    }
}
