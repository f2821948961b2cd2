// Stand-in for the Eclipse instrument's DPOAE transducer calibration (OAE ITransducerCalibration).
namespace EclipseHardware
{
    using System;

    using ZALNERO.Common.GeneralHardware;
    using ZALNERO.Common.GeneralHardware.OAE.Calibration;

    /// <summary>
    /// Calibrates a probe output at a frequency.
    /// </summary>
    internal class TransducerCalibration : EclipseMeasurement, ITransducerCalibration
    {
        internal TransducerCalibration(EclipseDevice device, EclipseCalibration calibration) : base(device, calibration)
        {
        }

        /// <inheritdoc />
        public event MichrophoneResultDelegate ProbeMichrophoneResult = delegate { };

        /// <inheritdoc />
        public event MichrophoneRangeDelegate ProbeMichrophoneGainOutOfRange = delegate { };

        /// <inheritdoc />
        public event MichrophoneRangeDelegate CalibrationValueRangeChanged = delegate { };

        /// <inheritdoc />
        public override int MeasurementId => 1;

        /// <inheritdoc />
        public override Type GetInterfaceType => typeof(ITransducerCalibration);

        /// <inheritdoc />
        public int Frequency { get; set; } = 1000;

        /// <inheritdoc />
        public OutputTransducer Output { get; set; }

        /// <inheritdoc />
        public ZALNERO.Common.GeneralHardware.OAE.SignalType Signal { get; set; }

        /// <inheritdoc />
        public double CalibrationLevel { get; set; } = 70;

        protected override string Point => this.Output + "/" + this.Frequency;

        protected override ImportExportOption Set => ImportExportOption.Dpoae;

        /// <inheritdoc />
        public void UpdateConfiguration()
        {
            this.Stop();
            this.Start();
        }

        /// <inheritdoc />
        public void CalculateGain()
        {
            double gain = this.MeasureGain();
            this.ProbeMichrophoneResult(gain);
            if (gain < -Norm)
            {
                this.ProbeMichrophoneGainOutOfRange(ErrorRange.BelowAbsolutNormMinimum, -Norm);
            }
            else if (gain > Norm)
            {
                this.ProbeMichrophoneGainOutOfRange(ErrorRange.AboveAbsolutNormMaximum, Norm);
            }
        }
    }
}
