namespace Seldavex.TitanPlatform.CalibrationLibra.General
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;

    using Seldavex.Common.CalibrationUiWpf;
    using Seldavex.Common.CalibrationUiWpf.Properties;

    using ZALNERO.Common.CommonWpfTools.Extentions;
    using ZALNERO.Common.GeneralHardware;
    using ZALNERO.Common.GeneralHardware.Auxiliary.Calibration;
    using ZALNERO.Common.Logic.Tools;

    /// <summary>
    /// Calibration Control user interface components for adjusting click monitor settings
    /// </summary>
    [SuppressMessage(
        "Microsoft.Maintainability",
        "CA1506:AvoidExcessiveClassCoupling",
        Justification = "Windows Form Initializations")]
    public partial class ClickMonitorCalibration : UserControl, ICalibrationControl, IShortcutControl
    {
        /// <summary>
        /// reference to <see cref="IClickMonitorCalibration"/>
        /// </summary>
        private IClickMonitorCalibration measurement;

        /// <summary>
        /// The calibration level text.
        /// </summary>
        private readonly string calibrationLevelText;

        /// <summary>
        /// Whether the adjuster is currently being updated.
        /// </summary>
        private bool updating;

        /// <summary>
        /// The stored microphone format.
        /// </summary>
        private readonly string storedMicFormat;

        /// <summary>
        /// The hardware the calibration was activated with.
        /// </summary>
        private IGeneralHardware hardware;

        /// <summary>
        /// The calibration controller.
        /// </summary>
        private readonly CalibrationController calibrationController = new CalibrationController();

        /// <summary>
        /// Static constructor
        /// </summary>
        static ClickMonitorCalibration()
        {
            // The resource manager is registered for EnumWrapper<SignalType> once per type, before
            // any instance adds wrapped items to the combo box.
            EnumWrapper<SignalType>.SetResourceManager(Seldavex.Common.CalibrationUiWpf.Properties.Resources.ResourceManager);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClickMonitorCalibration"/> class. 
        /// </summary>
        public ClickMonitorCalibration()
        {
            this.InitializeComponent();
            // The labels' XAML content holds format strings such as "Calibration level: {0}". They
            // are captured once here, because later assignments overwrite the content and the
            // placeholder would be gone.
            this.calibrationLevelText = this.labelCalibrationLevel.Content.ToString();
            this.storedMicFormat = this.labelStoredMic.Content.ToString();

            // Only these two signals are offered. Index 0, ReferenceTone, is the one Activate
            // starts with.
            this.comboBoxSignal.Items.Add(new EnumWrapper<SignalType>(SignalType.ReferenceTone));
            this.comboBoxSignal.Items.Add(new EnumWrapper<SignalType>(SignalType.Click));
        }

        /// <summary>
        /// Occurs when calibration values changed.
        /// </summary>
        public event ValuesChangedDelegate ValuesChanged = () =>
            {
                // Handle nothing
            };

        /// <summary>
        /// Activates the calibration with the member
        /// </summary>
        /// <param name="hardware">The hardware.</param>
        public void Activate(IGeneralHardware hardware)
        {
            this.hardware = hardware;
            // The measurement must be set before the selection is touched below, because the
            // selection handler calls Stop and Start on it.
            this.measurement = this.calibrationController.Activate<IClickMonitorCalibration>(hardware);
            this.measurement.ProbeMichrophoneResult += this.measurement_ProbeMichrophoneResult;
            // The handler is static, so this subscription holds no reference to the control.
            // Deactivate removes it so that repeated Activate calls do not add one more warning
            // box each time.
            this.measurement.ProbeMichrophoneGainOutOfRange += OnProbeMichrophoneGainOutOfRangeDelegate;

            // Start calibration measurement with the selected signal
            if (this.comboBoxSignal.SelectedIndex != 0)
            {
                // Changing the selection raises SelectionChanged, which stops the running
                // measurement and starts one for the newly selected signal.
                this.comboBoxSignal.SelectedIndex = 0;
            }
            else
            {
                // Setting SelectedIndex to the value it already has raises no SelectionChanged, so
                // when index 0 is already selected the handler is called directly to start the
                // measurement.
                this.comboBoxSignal_SelectedIndexChanged(null, null);
            }
        }

        /// <summary>
        /// deactivates the calibration with the member
        /// </summary>
        public void Deactivate()
        {
            // Deactivate can run before any Activate, while measurement is still null.
            if (this.measurement != null)
            {
                this.measurement.ProbeMichrophoneGainOutOfRange -= OnProbeMichrophoneGainOutOfRangeDelegate;
                this.measurement.ProbeMichrophoneResult -= this.measurement_ProbeMichrophoneResult;
            }
            
            this.calibrationController.Deactivate();
        }

        /// <summary>
        /// Navigates the specified go forward.
        /// </summary>
        /// <param name="goForward">if set to <c>true</c> [go forward].</param>
        public void Navigate(bool goForward)
        {
            // The gain for the current signal is calculated before the selection moves, so the
            // switch does not lose it.
            if (this.buttonCalculateGain.IsEnabled)
            {
                this.CalculateGain();
            }

            CalibrationController.Navigate(goForward, this.comboBoxSignal);
        }

        /// <summary>
        /// This method will be called by the Hardware Test when a key shortcut of the plus or minus button of the adjust control
        /// will be recognized.
        /// </summary>
        /// <param name="step">-1 for minus button and +1 for plus button.</param>
        public void AdjustChange(int step)
        {
            // The damping value moves against the step by 0.1: step +1 lowers Value by 0.1 and
            // step -1 raises it by 0.1.
            this.adjustControlDamping.Value -= 0.1 * step;
        }

        /// <summary>
        /// Get the string respresentation of this calibration control.
        /// </summary>
        /// <returns>The string respresentation of this calibration control.</returns>
        public override string ToString()
        {
            return "Click Monitor Calibration";
        }

        [SuppressMessage("Microsoft.Usage", "CA2232:MarkWindowsFormsEntryPointsWithStaaThread", Justification = "(AB)not needed to include in release")]
        private void Setup_ShoulderBoxStatusChanged(bool probeStatusOn, bool shoulderBoxStatusOn)
        {
            this.Dispatcher.BeginInvoke(
                () =>
                    {
                        this.IsEnabled = probeStatusOn;
                    });
        }

        /// <summary>
        /// Handles a change in the signal type.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Reliability",
            "CA2000:DisposeObjectsBeforeLosingScope",
            Justification = "(AB)not needed to include in release")]
        private void comboBoxSignal_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Get selected item.
            if (this.comboBoxSignal.SelectedItem == null)
            {
                // SelectionChanged also fires when the selection is cleared; with no item there is
                // no signal to measure.
                return;
            }

            // The item is first cast to its wrapper, then converted to the SignalType it holds.
            var signal = (SignalType)(EnumWrapper<SignalType>)this.comboBoxSignal.SelectedItem;

            // Stop last measurement.
            this.measurement.Stop();

            // Setup new measurement
            this.measurement.Signal = signal;

            try
            {
                this.measurement.Start();

                // Initialize label with last gain value.
                this.labelStoredMic.Content = string.Format(this.storedMicFormat, this.measurement.Gain);

                // Initialize scrollbar with last value.
                this.updating = true;
                // The updating flag makes adjustControlDamping_ValueChanged return early, so
                // loading the stored value neither writes it back nor raises ValuesChanged.
                this.adjustControlDamping.Value = this.measurement.CalibrationValue;
                this.updating = false;
                this.labelCalibrationLevel.Content = string.Format(this.calibrationLevelText, this.measurement.CalibrationLevel);
            }
            catch (ArgumentOutOfRangeException)
            {
                // Only an ArgumentOutOfRangeException caused by a stored calibration value outside
                // the adjuster's Minimum..Maximum is handled; the value is clamped, e.g. 12.5 with
                // Maximum 10 shows as 10. Any other cause is rethrown.
                var minimum = this.adjustControlDamping.Minimum;
                var maximum = this.adjustControlDamping.Maximum;
                var value = this.measurement.CalibrationValue;

                if (value > maximum)
                {
                    value = maximum;
                }
                else if (value < minimum)
                {
                    value = minimum;
                }
                else
                {
                    throw;
                }

                // The clamped value is only displayed: measurement.CalibrationValue keeps its
                // out-of-range value until the user moves the adjuster, and the calibration level
                // label is not refreshed on this path.
                this.updating = true;
                this.adjustControlDamping.Value = value;
                this.updating = false;
            }

            // Gain can be calculated for any signal except ReferenceTone. While the button is
            // disabled, Navigate also skips CalculateGain.
            this.buttonCalculateGain.IsEnabled = signal != SignalType.ReferenceTone;
        }

        /// <summary>
        /// Handles a change in the adjust control.
        /// </summary>
        private void adjustControlDamping_ValueChanged(object sender, EventArgs e)
        {
            if (this.updating)
            {
                return;
            }

            // Set value, if calibration level has changed.
            double value = this.adjustControlDamping.Value;
            // A difference of 0.0001 or less counts as no change, e.g. 3.00005 against a stored
            // 3.0, so no write and no ValuesChanged happen.
            if (Math.Abs(value - this.measurement.CalibrationValue) > .0001d)
            {
                this.measurement.CalibrationValue = value;
                this.ValuesChanged();
            }
        }

        /// <summary>
        /// Handles the Click event of the buttonCalculateGain control.
        /// </summary>
        private void buttonCalculateGain_Click(object sender, EventArgs e)
        {
            this.CalculateGain();
        }

        /// <summary>
        /// Handles the ProbeMichrophoneResult event of the click monitor measurement.
        /// </summary>
        /// <param name="gain">The gain.</param>
        private void measurement_ProbeMichrophoneResult(double gain)
        {
            // Raised on the device's event thread, so the controls are updated through the dispatcher.
            this.Dispatcher.BeginInvoke(
                () =>
                {
                    this.ValuesChanged();
                    this.meterControlMicLevel.Value = gain;
                });
        }

        /// <summary>
        /// Handles the ProbeMichrophoneGainOutOfRange event of the click monitor measurement.
        /// Will display a message box with warning.
        /// </summary>
        /// <param name="errorRange">The error range.</param>
        /// <param name="limit">The limit.</param>
        [SuppressMessage(
            "Microsoft.Design", 
            "CA1062:ValidateArgumentsOfPublicMethods", 
            MessageId = "1", 
            Justification = "(CD) String.Format need't be checked for Spell checker's.")]
        private static void OnProbeMichrophoneGainOutOfRangeDelegate(ErrorRange errorRange, double limit)
        {
            MessageBoxMaster.Show(
                string.Format(GetMessage(errorRange), limit), Seldavex.Common.CalibrationUiWpf.Properties.Resources.Warning, MessageBoxButton.OK);
        }

        /// <summary>
        /// Gets the message.
        /// </summary>
        /// <param name="errorRange">The error range.</param>
        /// <returns>Message string for error range.</returns>
        /// <exception cref="ArgumentException">
        ///     No other ErrorRange values then <see cref="ErrorRange.Above"/> or
        ///     <see cref="ErrorRange.Below"/> allowed.
        /// </exception>
        [SuppressMessage(
            "Microsoft.Design", 
            "CA1062:ValidateArgumentsOfPublicMethods", 
            MessageId = "errorRange", 
            Justification = "(CD) Verified in default case.")]
        private static string GetMessage(ErrorRange errorRange)
        {
            switch (errorRange)
            {
                case ErrorRange.Below:
                    return Seldavex.Common.CalibrationUiWpf.Properties.Resources.WarningGainIsToLow;
                case ErrorRange.Above:
                    return Seldavex.Common.CalibrationUiWpf.Properties.Resources.WarningGainIsToHigh;
                default:
                    // Only Below and Above have a message; any other value ends here, before a
                    // message box is shown.
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Calculates the gain of the microphone and updates
        /// the apprpriate GUI controls.
        /// </summary>
        private void CalculateGain()
        {
            this.measurement.CalculateGain();

            // Update label of stored microphone gain.
            this.labelStoredMic.Content = string.Format(this.storedMicFormat, this.measurement.Gain);
        }
    }
}
