// Stand-in for the measurement handling of the Eclipse instrument's driver: a calibration measurement runs
// while the device is connected and is the device's running measurement until it is stopped.
namespace EclipseHardware
{
    using System;

    using ZALNERO.Common.GeneralHardware;

    /// <summary>
    /// Base of the Eclipse calibration measurements.
    /// </summary>
    internal abstract class EclipseMeasurement : IMeasurement
    {
        /// <summary>
        /// The probe microphone gain norm in dB: a calculated gain outside ±Norm is out of range.
        /// </summary>
        protected const double Norm = 10;

        protected readonly EclipseDevice device;

        protected readonly EclipseCalibration calibration;

        protected EclipseMeasurement(EclipseDevice device, EclipseCalibration calibration)
        {
            this.device = device;
            this.calibration = calibration;
        }

        /// <inheritdoc />
        public event EndMeasurementDelegate EndMeasurement = delegate { };

        /// <inheritdoc />
        public abstract int MeasurementId { get; }

        /// <inheritdoc />
        public bool Running { get; private set; }

        /// <inheritdoc />
        public abstract Type GetInterfaceType { get; }

        /// <summary>
        /// Gets the calibration set and point the measurement works on.
        /// </summary>
        protected abstract string Point { get; }

        protected abstract ImportExportOption Set { get; }

        /// <summary>
        /// Gets or sets the calibration value of the point in dB.
        /// </summary>
        public double CalibrationValue
        {
            get { return this.calibration.Get(this.Set, this.Point, "Value"); }
            set { this.calibration.Set(this.Set, this.Point, "Value", value); }
        }

        /// <summary>
        /// Gets the stored probe microphone gain of the point in dB.
        /// </summary>
        public double Gain
        {
            get { return this.calibration.Get(this.Set, this.Point, "Gain"); }
        }

        /// <inheritdoc />
        /// <exception cref="HardwareNotConnectedException">The device is not connected.</exception>
        public void Start()
        {
            if (!this.device.Connected)
            {
                throw new HardwareNotConnectedException();
            }

            this.Running = true;
            this.device.RunningMeasurement = this;
            this.device.Log("Start " + this.Set + " " + this.Point);
        }

        /// <inheritdoc />
        public void Stop()
        {
            if (this.device.RunningMeasurement == this)
            {
                this.device.RunningMeasurement = null;
            }

            if (this.Running)
            {
                this.Running = false;
                this.device.Log("Stop " + this.Set + " " + this.Point);
                this.EndMeasurement(0);
            }
        }

        /// <summary>
        /// Measures the probe microphone gain: the microphone hears the output at the calibration level corrected by
        /// the calibration value, so the gain is the level heard less the calibration level. The gain is stored.
        /// </summary>
        protected double MeasureGain()
        {
            double gain = Math.Round(this.CalibrationValue, 1);
            this.calibration.Set(this.Set, this.Point, "Gain", gain);
            this.device.Log("Gain " + this.Set + " " + this.Point + ": " + gain);
            return gain;
        }
    }
}
