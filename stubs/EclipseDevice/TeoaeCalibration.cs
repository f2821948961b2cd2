// Stand-in for the Eclipse instrument's TEOAE calibration (ITeoaeCalibration).
namespace EclipseHardware
{
    using System;

    using ZALNERO.Common.GeneralHardware;
    using ZALNERO.Common.GeneralHardware.Auxiliary.Calibration;
    using ZALNERO.Common.GeneralHardware.TEOAE.Calibration;

    using SignalType = ZALNERO.Common.GeneralHardware.TEOAE.Calibration.SignalType;

    /// <summary>
    /// Calibrates the TEOAE stimulus of a signal type.
    /// </summary>
    internal class TeoaeCalibration : EclipseMeasurement, ITeoaeCalibration
    {
        internal TeoaeCalibration(EclipseDevice device, EclipseCalibration calibration) : base(device, calibration)
        {
        }

        /// <inheritdoc />
        public event MichrophoneResultDelegate ProbeMichrophoneResult = delegate { };

        /// <inheritdoc />
        public event MichrophoneRangeDelegate ProbeMichrophoneGainOutOfRange = delegate { };

        /// <inheritdoc />
        public override int MeasurementId => 2;

        /// <inheritdoc />
        public override Type GetInterfaceType => typeof(ITeoaeCalibration);

        /// <inheritdoc />
        public SignalType Signal { get; set; }

        protected override string Point => this.Signal.ToString();

        protected override ImportExportOption Set => ImportExportOption.Teoae;

        /// <inheritdoc />
        public void CalculateGain()
        {
            double gain = this.MeasureGain();
            this.ProbeMichrophoneResult(gain);
            if (gain < -Norm)
            {
                this.ProbeMichrophoneGainOutOfRange(ErrorRange.Below, -Norm);
            }
            else if (gain > Norm)
            {
                this.ProbeMichrophoneGainOutOfRange(ErrorRange.Above, Norm);
            }
        }
    }
}
