/*
 * Drives a probe speaker calibration, fixed to the 2 cc coupler and an 85 dB level, through one
 * SetProbeToneAndMicLevelCalibration command. That command carries five shorts: the frequency, a
 * mode field, a level offset in tenths of a dB and two flags. Start switches the tone on and reads
 * back the stored level and a microphone reading, CalculateGain requests a new microphone reading,
 * and setting CalibrationValue sends a level and checks it against the norms. Stop switches the
 * tone off. Every request sends the current Frequency, so it must be set before any of these
 * calls.
 */
namespace ZALNERO.Libra.Common.LibraHardware.Impedance.Calibration
{
    using System;
    using ZALNERO.Common.GeneralHardware.Impedance.Calibration;
    using ZALNERO.Common.StandardCommunication;
    using ZALNERO.Libra.Common.LibraHardware.Calibration;

    /// <summary>
    /// Probe speaker calibration for impedance
    /// </summary>
    internal class ProbeSpeakerCalibration : MeasurementBase, IProbeSpeakerCalibration
    {
        /// <summary>
        /// Levels are exchanged as offsets from this value, so a CalibrationValue of 85 is sent as
        /// (105 - 85) * 10 = 200.
        /// </summary>
        private const double ReferenceLevel = 105;

        /// <summary>
        /// Filled by Start from the device reply or by the CalibrationValue setter; CalculateGain
        /// reads it for its level field.
        /// </summary>
        private double calibrationValue;

        private readonly CalibrationNorms calibrationNorms;

        /// <summary>
        /// Holds the last range reported and starts at the enum's default value. The range event
        /// fires only when a new check gives a different range.
        /// </summary>
        private ErrorRange calibrationErrorRange;

        public ProbeSpeakerCalibration(IHardware hardware)
            : base(hardware)
        {
            this.calibrationNorms = CalibrationNorms.Instance;
        }

        /// <summary>
        /// Gets or sets coupler type
        /// </summary>
        public Coupler Coupler
        {
            // Always Cc2; the setter accepts only Cc2 and stores nothing.
            get
            {
                return Coupler.Cc2;
            }

            set
            {
                if (value != Coupler.Cc2)
                {
                    throw new NotSupportedException("Only 2 cc coupler is supported.");
                }
            }
        }

        /// <summary>
        /// Gets or sets the frequency of the option.
        /// </summary>
        public int Frequency { get; set; }

        /// <summary>
        /// Always 85; setting any other value throws and nothing is stored.
        /// </summary>
        public double CalibrationLevel
        {
            get
            {
                return 85;
            }

            set
            {
                if (value != 85)
                {
                    throw new NotSupportedException("Only 85 dB calibration level is supported.");
                }
            }
        }

        public double CalibrationValue
        {
            get
            {
                return this.calibrationValue;
            }

            set
            {
                // The value is stored before sending, so a failing command leaves the new value in
                // place.
                this.calibrationValue = value; 

                Parameters parameters = default(Parameters);
                parameters.Write<short>(this.Frequency);
                // All traffic here uses one command with five shorts. This call writes 1 in the
                // second field, where CalculateGain and Start write 0.
                parameters.Write<short>((short)1);
                // Convert.ToInt16 rounds and throws OverflowException outside the short range; a
                // value of 80 gives (105 - 80) * 10 = 250.
                parameters.Write<short>(Convert.ToInt16((ReferenceLevel - value) * 10));
                parameters.Write<short>((short)0);
                parameters.Write<short>((short)1);

                hardware.Communication.SendCommand((ushort)Command.SetProbeToneAndMicLevelCalibration, ref parameters);

                // The check runs after the send against the norms for the current Frequency. A
                // value between minimum and maximum counts as Ok with a limit of 0.
                ErrorRange range = ErrorRange.Ok;
                double limit = 0;
                if (this.calibrationValue < this.calibrationNorms.GetProbeSpeakerCalibrationNormMin(this.Frequency))
                {
                    range = ErrorRange.MinLimit;
                    limit = this.calibrationNorms.GetProbeSpeakerCalibrationNormMin(this.Frequency);
                }
                else if (this.calibrationValue > this.calibrationNorms.GetProbeSpeakerCalibrationNormMax(this.Frequency))
                {
                    range = ErrorRange.MaxLimit;
                    limit = this.calibrationNorms.GetProbeSpeakerCalibrationNormMax(this.Frequency);
                }

                // Only a change of range raises the event, so repeated out-of-range values report
                // once, and returning to Ok raises it with limit 0.
                if (range != this.calibrationErrorRange)
                {
                    this.calibrationErrorRange = range;
                    if (this.CalibrationValueRangeChanged != null)
                    {
                        this.CalibrationValueRangeChanged(this.calibrationErrorRange, limit);
                    }
                }
            }
        }

        public void CalculateGain()
        {
            // The norm lookups below use this captured frequency.
            int frequency = this.Frequency;
            Parameters parameters = default(Parameters);
            parameters.Write<short>(this.Frequency);
            parameters.Write<short>((short)0);
            // Sends the current CalibrationValue with 1 in the fourth field, where the setter
            // sends 0.
            parameters.Write<short>(Convert.ToInt16((ReferenceLevel - this.CalibrationValue) * 10));
            parameters.Write<short>((short)1);
            parameters.Write<short>((short)1);

            hardware.Communication.SendCommand((ushort)Command.SetProbeToneAndMicLevelCalibration, ref parameters);
            
            // The reply is read from the same Parameters: three shorts are read and discarded, and
            // the float after them is the microphone result.
            parameters.ReadInt16();
            parameters.ReadInt16();
            parameters.ReadInt16();
            float value = parameters.ReadSingle();
            if (this.ProbeMichrophoneResult != null)
            {
                this.ProbeMichrophoneResult(value);
            }

            // The result is raised before the checks, then the minimum and maximum are checked
            // separately. With no subscriber, no range event fires.
            double limit = this.calibrationNorms.GetProbeMicrophoneGainNormMin(frequency);
            if (value < limit && this.ProbeMichrophoneGainOutOfRange != null)
            {
                this.ProbeMichrophoneGainOutOfRange(ErrorRange.MinLimit, limit);
            }

            limit = this.calibrationNorms.GetProbeMicrophoneGainNormMax(frequency);
            if (value > limit && this.ProbeMichrophoneGainOutOfRange != null)
            {
                this.ProbeMichrophoneGainOutOfRange(ErrorRange.MaxLimit, limit);
            }
        }

        public event ProbeMichrophoneResultDelegate ProbeMichrophoneResult;

        public event ProbeMichrophoneGainOutOfRangeDelegate ProbeMichrophoneGainOutOfRange;

        public event CalibrationValueRangeChangedDelegate CalibrationValueRangeChanged;

        public void UpdateConfiguration()
        {
            this.Start();
        }

        /// <summary>
        /// Reports only these three names; any other name, Coupler included, gives false.
        /// </summary>
        public override bool GetFeatureSupported(string name)
        {
            switch (name)
            {
                case "Frequency":
                case "CalibrationLevel":
                case "CalibrationValue":
                    return true;
            }

            return false;
        }

        public override Type GetInterfaceType
        {
            get
            {
                return typeof(IProbeSpeakerCalibration);
            }
        }

        public override int MeasurementId
        {
            get
            {
                return 0x40020002;
            }
        }

        protected override void Start(IStandardCommunication comm, bool commandLogMode)
        {
            Parameters parameters = default(Parameters);
            parameters.Write<short>(this.Frequency);
            parameters.Write<short>((short)0);
            parameters.Write<short>((short)0);
            parameters.Write<short>((short)0);
            // Sends zeros in the mode and level fields with the on flag set; the reply is then
            // read in place.
            parameters.Write<short>((short)1);

            comm.SendCommand((ushort)Command.SetProbeToneAndMicLevelCalibration, ref parameters);

            parameters.ReadInt16();
            parameters.ReadInt16();
            // A raw level of 200 gives 20.0 and then 105 - 20 = 85, while a raw 0 stays 0 instead
            // of becoming 105.
            this.calibrationValue = parameters.ReadInt16() / 10.0;
            if (this.calibrationValue == 0)
            {
                this.calibrationValue = 0;
            }
            else
            {
                this.calibrationValue = ReferenceLevel - this.calibrationValue;
            }

            // As in CalculateGain, the float after the three shorts is raised as the microphone
            // result.
            float value = parameters.ReadSingle();
            if (this.ProbeMichrophoneResult != null)
            {
                this.ProbeMichrophoneResult(value);
            }
        }

        protected override void Stop(IStandardCommunication comm)
        {
            // Sends nothing unless the measurement is running and the link is connected; the final
            // zero turns the tone off.
            if (this.running && comm.Connected)
            {
                Parameters parameters = default(Parameters);
                parameters.Write<short>(this.Frequency);
                parameters.Write<short>((short)0);
                parameters.Write<short>((short)0);
                parameters.Write<short>((short)0);
                parameters.Write<short>((short)0);

                comm.SendCommand((ushort)Command.SetProbeToneAndMicLevelCalibration, ref parameters);
            }
        }

        protected virtual void ProcessHardwareMeasurement(System.IO.BinaryReader reader, byte version)
        {
            throw new NotSupportedException("The method or operation is not supported.");
        }
    }
}
