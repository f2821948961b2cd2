using System;
using ZALNERO.Common.GeneralHardware.Auxiliary.Calibration;
using ZALNERO.Common.GeneralHardware.TEOAE.Calibration;
using ZALNERO.Common.StandardCommunication;
using ZALNERO.Libra.Common.LibraHardware.Calibration;
using ICalibrationNorms = ZALNERO.Common.GeneralHardware.TEOAE.Calibration.ICalibrationNorms;
using SignalType = ZALNERO.Common.GeneralHardware.TEOAE.Calibration.SignalType;

namespace ZALNERO.Libra.Common.LibraHardware.TEOAE.Calibration
{
    /// <summary>
    /// Calibrates the TEOAE probe click level and microphone through SetTeClickAndInputLevel.
    /// Levels go over the wire as shorts in tenths of a dB: signal, set flag, level, calculate
    /// flag, on/off. The reply holds the current level and the gain after two leading shorts.
    /// </summary>
    internal class TeoaeCalibration : MeasurementBase, ITeoaeCalibration
    {
        private readonly ICalibrationNorms calibrationNorms = CalibrationNorms.Instance;
        private double calibrationValue;

        public TeoaeCalibration(GenericHardware hardware)
            : base(hardware)
        {
        }

        public SignalType Signal { get; set; }

        /// <summary>
        /// A new value set while running is sent to the device at once.
        /// </summary>
        public double CalibrationValue
        {
            get { return calibrationValue; }
            set
            {
                calibrationValue = value;
                if (running)
                    SendCommand(true, false, true);
            }
        }

        public double Gain { get; private set; }

        public event MichrophoneResultDelegate ProbeMichrophoneResult = gain => { };

        public event MichrophoneRangeDelegate ProbeMichrophoneGainOutOfRange = (range, limit) => { };

        /// <summary>
        /// Measures the gain and checks it against the TEOAE norm of the signal.
        /// </summary>
        public void CalculateGain()
        {
            Gain = SendCommand(false, true, true).ReadInt16() / 10.0;
            ProbeMichrophoneResult(Gain);

            double min = calibrationNorms.GetProbeMicrophoneGainNormMin(Signal);
            double max = calibrationNorms.GetProbeMicrophoneGainNormMax(Signal);
            if (Gain < min)
                ProbeMichrophoneGainOutOfRange(ErrorRange.Below, min);
            else if (Gain > max)
                ProbeMichrophoneGainOutOfRange(ErrorRange.Above, max);
        }

        public override bool GetFeatureSupported(string name)
        {
            return name == "Signal" || name == "CalibrationValue";
        }

        public override Type GetInterfaceType
        {
            get { return typeof(ITeoaeCalibration); }
        }

        public override int MeasurementId
        {
            get { return 0x40020008; }
        }

        protected override void Start(IStandardCommunication comm, bool commandLogMode)
        {
            comm.SetEventReceiver((ushort)Events.MicrophoneOffsetTeoae, MicrophoneOffsetMeasured);
            calibrationValue = SendCommand(false, false, true).ReadInt16() / 10.0;
        }

        protected override void Stop(IStandardCommunication comm)
        {
            comm.RemoveEventReceiver((ushort)Events.MicrophoneOffsetTeoae);
            if (running && comm.Connected)
                SendCommand(false, false, false);
        }

        /// <summary>
        /// Returns the reply positioned at the level, which the gain follows.
        /// </summary>
        private Parameters SendCommand(bool setValue, bool calculateGain, bool turnOn)
        {
            Parameters parameters = new Parameters();
            parameters.Write((short)Signal);
            parameters.Write(setValue ? (short)1 : (short)0);
            parameters.Write((short)(calibrationValue * 10.0));
            parameters.Write(calculateGain ? (short)1 : (short)0);
            parameters.Write(turnOn ? (short)1 : (short)0);
            hardware.Communication.SendCommand((ushort)Command.SetTeClickAndInputLevel, ref parameters);

            parameters.ReadInt16();
            parameters.ReadInt16();
            if (calculateGain)
                parameters.ReadInt16();
            return parameters;
        }

        private void MicrophoneOffsetMeasured(ushort command, Parameters parameters, System.IO.Stream stream, int length)
        {
            ProbeMichrophoneResult(parameters.ReadInt16() / 10.0);
        }
    }
}
