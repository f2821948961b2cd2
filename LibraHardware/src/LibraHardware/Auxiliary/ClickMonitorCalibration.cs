/*
 * Runs the click-monitor calibration of the probe microphone as a measurement on the Libra
 * hardware. Start registers a handler for microphone-gain events and reads the probe-mic
 * transducer type from the calibration setup. It then either sends a fixed reference level, or
 * asks the device for its measured level and gain and derives a calibration value from them. Every
 * device exchange goes through SendCommand, which packs the same six-field SetClickProbetoneLevel
 * request and returns the reply positioned past its two leading words. CalibrationValue changes
 * are resent while the measurement runs, and Stop unregisters the event before switching the
 * stimulus off.
 */
using System;
using ZALNERO.Common.GeneralHardware.Auxiliary.Calibration;
using ZALNERO.Common.GeneralHardware.Common;
using ZALNERO.Common.StandardCommunication;
using ZALNERO.Libra.Common.LibraHardware.Calibration;

namespace ZALNERO.Libra.Common.LibraHardware.Auxiliary
{
    internal class ClickMonitorCalibration : MeasurementBase, IClickMonitorCalibration
    {
        private SignalType signal;
        private readonly ICalibrationNorms calibrationNorms = CalibrationNorms.Instance;
        private readonly CalibrationSetup calibrationSetup;
        /// <summary>
        /// Read from the calibration setup in Start and checked by SendCommand on every call.
        /// </summary>
        private TransducerType transducerType;
        /// <summary>
        /// Offset above CalibrationLevel; the level SendCommand sends is this value plus 95, in
        /// tenths.
        /// </summary>
        private double calibrationValue;
        /// <summary>
        /// Last gain read from the device, set by CalculateGain and StartCalibration and cleared to
        /// 0 when StartCalibration rejects the reply.
        /// </summary>
        private double gain;

        public ClickMonitorCalibration(LibraHardware hardware)
            : base(hardware)
        {
            calibrationSetup = hardware.CalibrationSetup;
        }

        public SignalType Signal
        {
            get
            {
                return signal;
            }
            set
            {
                signal = value;
            }
        }

        public double CalibrationValue
        {
            get
            {
                return calibrationValue;
            }
            set
            {
                calibrationValue = value;
                // The value is resent at once only while running; otherwise it waits for Start,
                // and both StartReference and StartCalibration overwrite it anyway.
                if (running)
                    SendCalibration();
            }
        }

        public double CalibrationLevel
        {
            get
            {
                // Fixed target level; SendCommand writes it as 950 (tenths) in the first request
                // field.
                return 95.0;
            }
        }

        public void CalculateGain()
        {
            // Requests gain calculation with the stimulus on; after the two words SendCommand
            // skips, the reply holds an Int16 that is skipped here and then the gain as a single.
            Parameters parameters = SendCommand(false, true, true);

            parameters.ReadInt16();
            gain = parameters.ReadSingle();
            if (ProbeMichrophoneResult != null)
                ProbeMichrophoneResult(gain);

            // Each bound is checked on its own and reports the bound it crossed, e.g. a gain of 12
            // against a minimum of 15 raises Below with 15.
            double gainMin = calibrationNorms.GetProbeMicrophoneGainNormMin();
            if (gain < gainMin && ProbeMichrophoneGainOutOfRange != null)
                ProbeMichrophoneGainOutOfRange(ErrorRange.Below, gainMin);

            double gainMax = calibrationNorms.GetProbeMicrophoneGainNormMax();
            if (gain > gainMax && ProbeMichrophoneGainOutOfRange != null)
                ProbeMichrophoneGainOutOfRange(ErrorRange.Above, gainMax);
        }

        public double Gain
        {
            get
            {
                return gain;
            }
        }

        public event MichrophoneResultDelegate ProbeMichrophoneResult;

        public event MichrophoneRangeDelegate ProbeMichrophoneGainOutOfRange;

        public override bool GetFeatureSupported(string name)
        {
            return false;
        }

        public override Type GetInterfaceType
        {
            get
            {
                return typeof(IClickMonitorCalibration);
            }
        }

        public override int MeasurementId
        {
            get
            {
                return 0x40020007;
            }
        }

        protected override void Start(IStandardCommunication comm, bool commandLogMode)
        {
            // Registered before any command is sent, so gain events caused by the first request
            // already reach MicrophoneGainMeasured.
            comm.SetEventReceiver((ushort) Events.MicrophoneGainClickMonitor, MicrophoneGainMeasured);

            // The probe microphone's transducer type decides whether SendCommand may set values or
            // calculate gain.
            transducerType = calibrationSetup[OutputTransducer.ProbeMic];

            // Any signal other than ReferenceTone goes to StartCalibration; GetStimulusParameter
            // then throws ArgumentException unless the signal is Click.
            if (signal == SignalType.ReferenceTone)
                StartReference();
            else
                StartCalibration();
        }

        protected override void Stop(IStandardCommunication comm)
        {
            // The receiver is removed even if nothing ran; the off command goes out only while
            // running and still connected.
            comm.RemoveEventReceiver((ushort) Events.MicrophoneGainClickMonitor);

            if (running && comm.Connected)
                SendCommand(false, false, false);
        }

        private void StartReference()
        {
            SendCommand(false, false, true);

            // The reference tone uses a fixed offset of 30, so the device receives 95 + 30 = 125,
            // sent as 1250.
            calibrationValue = 30.0;
            SendCalibration();
        }

        private void StartCalibration()
        {
            Parameters parameters = SendCommand(false, false, true);
            // The measured level arrives in tenths: a reply of 1300 gives 130.0, and 130.0 − 95
            // gives a calibration value of 35.
            double measuredGain = parameters.ReadInt16() / 10.0;
            gain = parameters.ReadSingle();

            calibrationValue = measuredGain - CalibrationLevel;
            // A gain outside (−500, 500] or a level at or below 95 (e.g. 900 → 90.0 → −5) is
            // rejected: gain is cleared and the offset of 30 is sent instead. An accepted value is
            // only kept locally.
            if (gain <= -500.0 || gain > 500.0 || calibrationValue <= 0.0)
            {
                gain = 0.0;
                calibrationValue = 30.0;
                SendCalibration();
            }
        }

        private void SendCalibration()
        {
            SendCommand(true, false, true);
        }

        private Parameters SendCommand(bool setValue, bool calculateGain, bool turnOn)
        {
            // ToHardwareType runs on every call and throws ArgumentException for any type but
            // Undefined or OwaProbe. With Undefined, only plain get and on/off requests pass; set
            // and gain calculation throw NotSupportedException.
            if (ToHardwareType(transducerType) == HwTransducerType.Undefined && (setValue || calculateGain))
                throw new NotSupportedException();

            double calibLevel = calibrationValue + CalibrationLevel;

            Parameters parameters = new Parameters();
            // The field order is fixed: target level, get/set flag, requested level,
            // gain-calculation flag, stimulus, on/off. Levels go in tenths, truncated by the short
            // cast.
            parameters.Write((short) (CalibrationLevel * 10.0));
            parameters.Write(setValue ? Flags.Set : Flags.Get);
            parameters.Write((short) (calibLevel * 10.0));
            parameters.Write(calculateGain ? CalculateMicGain.On : CalculateMicGain.Off);
            parameters.Write(GetStimulusParameter());
            parameters.Write(turnOn ? Flags.On : Flags.Off);

            hardware.Communication.SendCommand((ushort) Command.SetClickProbetoneLevel, ref parameters);

            // The first two reply words are skipped here, so callers read from the position right
            // after them.
            parameters.ReadInt16();
            parameters.ReadInt16();
            
            return parameters;
        }

        private short GetStimulusParameter()
        {
            switch (signal)
            {
                case SignalType.ReferenceTone:
                    return (short) CalibrationStimulusType.ReferenceTone1000;
                case SignalType.Click:
                    return (short) CalibrationStimulusType.MonitorClick;
                default:
                    throw new ArgumentException();
            }
        }

        private static HwTransducerType ToHardwareType(TransducerType transducerType)
        {
            switch (transducerType)
            {
                case TransducerType.Undefined:
                    return HwTransducerType.Undefined;
                case TransducerType.OwaProbe:
                    return HwTransducerType.OwaProbe;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Handler for MicrophoneGainClickMonitor events; it forwards the single at the start of
        /// the payload to ProbeMichrophoneResult.
        /// </summary>
        private void MicrophoneGainMeasured(ushort command, Parameters parameters, System.IO.Stream stream, int length)
        {
            double value = parameters.ReadSingle();
            if (ProbeMichrophoneResult != null)
                ProbeMichrophoneResult(value);            
        }
    }
}
