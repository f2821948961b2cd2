/*
 * Runs an impedance transducer level calibration for one output, signal and frequency. Setting
 * Output also caches the transducer type from the impedance setup. Start applies the setup, fills
 * in a default CalibrationLevel from the standard, switches the stimulus on and turns the measured
 * level into CalibrationValue; setting CalibrationValue converts it back and sends it. Signal
 * picks the command, and every request begins with the transducer, output, stimulus and level
 * fields from GetParameters. max and hlToSpl come only from the Start reply, so a value set before
 * Start is sent with both at zero.
 */
namespace ZALNERO.Libra.Common.LibraHardware.Impedance.Calibration
{
    using System;
    using ZALNERO.Common.GeneralHardware.Impedance;
    using ZALNERO.Common.GeneralHardware.Impedance.Calibration;
    using ZALNERO.Common.StandardCommunication;
    using ZALNERO.Libra.Common.LibraHardware.Calibration;

    /// <summary>
    /// Transducer calibration for impedance
    /// </summary>
    internal class TransducerCalibration : MeasurementBase, ITransducerCalibration
    {
        /// <summary>
        /// Changed only through the Output setter, which keeps transducerType in step with it.
        /// </summary>
        private OutputTransducer output;

        /// <summary>
        /// Holds the enum's default until Output is set. After that it caches the type the setup
        /// reported at that moment and isn't refreshed later.
        /// </summary>
        private TransducerType transducerType;

        private double calibrationValue;

        /// <summary>
        /// Read from the Start reply; together with hlToSpl it forms the offset between
        /// CalibrationValue and the level sent to the device.
        /// </summary>
        private double max;

        private double hlToSpl;

        private readonly IImpedanceSetup setup;

        private readonly IImpedanceStandard standard;

        public TransducerCalibration(IHardware hardware)
            : base(hardware)
        {
            // These defaults select the pure-tone command with 125 as the stimulus field.
            this.Frequency = 125;
            this.Signal = SignalType.On;
            this.setup = hardware.GetInterface<IImpedanceSetup>();
            this.standard = hardware.GetInterface<IImpedanceStandard>();
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        public OutputTransducer Output
        {
            get
            {
                return this.output;
            }

            set
            {
                this.output = value;
                // The type is looked up once per assignment.
                this.transducerType = this.setup[this.output];
            }
        }

        /// <summary>
        /// Gets or sets the signal.
        /// </summary>
        public SignalType Signal { get; set; }

        /// <summary>
        /// Gets or sets the frequency of the option.
        /// </summary>
        public int Frequency { get; set; }

        /// <summary>
        /// Gets or sets the calibration level.
        /// </summary>
        public double CalibrationLevel { get; set; } = double.NaN;

        public void UpdateConfiguration()
        {
            this.Start();
        }

        public double CalibrationValue
        {
            get
            {
                return this.calibrationValue;
            }

            set
            {
                this.calibrationValue = value;
                // Every assignment sends at once, even outside Start. If the type is Undefined or
                // Unknown, GetParameters(true) throws after the value has already been stored.
                this.SendCalibration();
            }
        }

        public double MinCalibrationValue
        {
            get
            {
                return 0;
            }
        }

        public double MaxCalibrationValue
        {
            get
            {
                // 30 is also the value Start falls back to when the measured level is out of
                // range; the setter doesn't check these bounds.
                return 30;
            }
        }

        /// <summary>
        /// Output isn't among the reported names, and any unknown name gives false.
        /// </summary>
        public override bool GetFeatureSupported(string name)
        {
            switch (name)
            {
                case "Signal":
                case "Frequency":
                case "CalibrationLevel":
                case "CalibrationValue":
                case "MinCalibrationValue":
                case "MaxCalibrationValue":
                    return true;
            }

            return false;
        }

        public override Type GetInterfaceType
        {
            get 
            {
                return typeof(ITransducerCalibration);
            }
        }

        public override int MeasurementId
        {
            get 
            {
                return 0x40020001;
            }
        }

        protected override void Start(IStandardCommunication comm, bool commandLogMode)
        {
            // Applies the setup for this output before any command goes out.
            this.setup.Apply(this.output);
            // NaN is the initial value, and double.MinValue also counts as unset. Either is
            // replaced by the standard's default for the current type, output, signal and
            // frequency, and that default is kept for later Starts.
            if (double.IsNaN(this.CalibrationLevel) || this.CalibrationLevel == double.MinValue)
            {
                this.CalibrationLevel = this.standard.GetDefaultCalibrationLevel(this.transducerType, this.output, this.Signal, this.Frequency);
            }

            // The on request has zeros in the calibrated-level fields and 1 as the flag;
            // GetParameters(false) doesn't throw here for an Undefined type.
            Parameters parameters = this.GetParametersOnOff(1);
            comm.SendCommand(this.GetCommand(), ref parameters);

            // ReadResultOfMeasurement
            parameters.ReadInt16();
            parameters.ReadInt16();

            double calibrationLevel = parameters.ReadInt16() / 10.0;                     // Measured calibration level.
            this.max = parameters.ReadInt16() / 10.0;                                    // Maximum output of transducer.
            this.hlToSpl = parameters.ReadInt16() / 10.0;                                // HL to SPL level.
            // Measured levels above 50 and up to 150 are accepted. Otherwise CalibrationValue
            // becomes 30 and is sent using the max and hlToSpl just read.
            if (calibrationLevel <= 50 || calibrationLevel > 150)
            {
                this.calibrationValue = 30;
                this.SendCalibration();
                return;
            }

            // A raw measurement of 1000 gives 100.0; with max 90.0 and hlToSpl 7.5,
            // CalibrationValue becomes 100 - 90 - 7.5 = 2.5.
            this.calibrationValue = calibrationLevel - this.max - this.hlToSpl;
        }

        protected override void Stop(IStandardCommunication comm)
        {
            if (this.running && comm.Connected)
            {
                // Same fields as the on request but with the flag 0, sent only while running and
                // connected.
                Parameters parameters = this.GetParametersOnOff(0);
                comm.SendCommand(this.GetCommand(), ref parameters);
            }
        }

        protected virtual void ProcessHardwareMeasurement(System.IO.BinaryReader reader, byte version)
        {
            throw new NotSupportedException("The method or operation is not supported.");
        }

        private void SendCalibration()
        {
            // Reverses the conversion in Start: 2.5 + 90 + 7.5 = 100, written below as 1000.
            double newValue = this.calibrationValue + this.max + this.hlToSpl;

            // Throws for an Undefined or Unknown type, so nothing is sent then.
            Parameters parameters = this.GetParameters(true);
            parameters.Write<short>((short)1);          // On/off flag for set calibrated level: 0=Off;
            parameters.Write<short>(newValue * 10);     // Calibration logarithmic level. Range = 0 - 300 (0.1 dBHL)
            parameters.Write<short>((short)0);          // Reserved parameter, not used now.
            parameters.Write<short>((short)1);          // OnOff
            this.hardware.Communication.SendCommand(this.GetCommand(), ref parameters);
        }

        private Parameters GetParametersOnOff(short onOffFlag)
        {
            Parameters parameters = this.GetParameters(false);
            parameters.Write<short>((short)0);
            parameters.Write<short>((short)0);
            parameters.Write<short>((short)0);
            parameters.Write<short>(onOffFlag);         // OnOff

            return parameters;
        }

        private Parameters GetParameters(bool throwException)
        {
            // An unusable type throws only when throwException is true; otherwise it is still
            // written into the first field.
            HwTransducerType hardwareTransducer = ImpedanceSetup.ToHardwareType(this.transducerType);
            if (hardwareTransducer == HwTransducerType.Undefined || hardwareTransducer == HwTransducerType.Unknown)
            {
                if (throwException)
                {
                    throw new NotSupportedException();
                }
            }

            Parameters parameters = default(Parameters);
            parameters.Write<short>(hardwareTransducer);
            parameters.Write<short>(ImpedanceSetup.ToHardwareOutput(this.output));
            parameters.Write<short>(this.GetStimulusParameter());
            // CalibrationLevel goes out in tenths, so 85 becomes 850.
            parameters.Write<short>(this.CalibrationLevel * 10);   // 0.1 dBHL
            return parameters;
        }

        /// <summary>
        /// On and Rms send the frequency itself, the other listed signals send fixed codes, and an
        /// unlisted Signal throws ArgumentException.
        /// </summary>
        private short GetStimulusParameter()
        {
            switch (this.Signal)
            {
                case SignalType.On:
                case SignalType.Rms:
                    {
                        return (short)this.Frequency;
                    }

                case SignalType.Ntd:
                    {
                        return 2;
                    }

                case SignalType.Cailbretor:
                    {
                        return 4;
                    }

                case SignalType.Trigger:
                    {
                        return 1;
                    }

                default:
                    {
                        throw new ArgumentException();
                    }
            }
        }

        /// <summary>
        /// Signal picks both the command here and the stimulus field in GetStimulusParameter, so
        /// both switches must list the same values.
        /// </summary>
        private ushort GetCommand()
        {
            switch (this.Signal)
            {
                case SignalType.On: 
                    {
                        return (ushort)Command.SetPureToneLevelCalibration;
                    }

                case SignalType.Rms:
                    {
                        return (ushort)Command.SetNarrowBandNoiseLevelCalibration;
                    }

                // These signals share one command and are told apart only by the stimulus field.
                case SignalType.Ntd:
                case SignalType.Cailbretor:
                case SignalType.Trigger:
                    {
                        return (ushort)Command.SetNoiseAndOtherStimulusLevelCalibration;
                    }
                
                default: 
                    {
                        throw new ArgumentException();
                    }
            }
        }
    }
}
