/*
 * Maps the two probe outputs onto the calibration setup's ProbeMic entry and sends default
 * pure-tone level calibrations for them to the device. SetDefaultCalibrations reads the transducer
 * type through the indexer and asks the DPOAE standard for calibration infos. It then sends one
 * SetDpPuretoneLevelCalibration command per info and a closing command carrying the output and
 * zeros. Both outputs resolve to the same setup entry, so they always report the same transducer
 * type, and Apply does nothing here.
 */
namespace ZALNERO.Libra.Common.LibraHardware.Calibration
{
    using System;
    using System.Collections.Generic;
    using ZALNERO.Common.GeneralHardware.OAE.Calibration;
    using ZALNERO.Common.StandardCommunication;

    /// <summary>
    /// Defines the DpoaeSetup type.
    /// </summary>
    internal class DpoaeSetup : IDpoaeSetup
    {
        /// <summary>
        /// Holds the transducer type per general-hardware output; it is read only through
        /// ConvertTransducer in the indexer.
        /// </summary>
        private readonly CalibrationSetup calibrationSetup;
        /// <summary>
        /// Supplies the calibration infos; it is looked up once from the hardware in the
        /// constructor.
        /// </summary>
        private readonly IDpoaeStandard standard;
        /// <summary>
        /// Used both to look up the standard and to send commands through its Communication.
        /// </summary>
        private readonly IHardware hardware;

        public DpoaeSetup(CalibrationSetup calibrationSetup, IHardware hardware)
        {
            this.calibrationSetup = calibrationSetup;
            this.hardware = hardware;
            this.standard = hardware.GetInterface<IDpoaeStandard>();
        }

        /// <summary>
        /// These are the only two outputs the indexer and ConvertTransducer accept; any other
        /// output makes them throw NotSupportedException.
        /// </summary>
        public IEnumerable<OutputTransducer> SupportedOutputs
        {
            get
            {
                yield return OutputTransducer.ProbeIpsi;
                yield return OutputTransducer.ProbeCh2;
            }
        }

        public TransducerType this[OutputTransducer outputTransducer]
        {
            get
            {
                // Both supported outputs read the same ProbeMic entry, and any type other than
                // OwaProbe found there comes back as Undefined.
                return ConvertTransducerType(this.calibrationSetup[ConvertTransducer(outputTransducer)]);
            }
        }
        
        public void SetDefaultCalibrations(OutputTransducer outputTransducer)
        {
            TransducerType transducerType = this[outputTransducer];
            // An Undefined type sends nothing at all, not even the closing command.
            if (transducerType == TransducerType.Undefined)
            {
                return;
            }

            IEnumerable<CalibrationInfo> calibrationInfos = this.standard.GetCalibrationInfos(transducerType, outputTransducer);
        
            this.SetDefaultCalibrations(outputTransducer, transducerType, calibrationInfos);
        }
        
        public void Apply(OutputTransducer outputTransducer)
        {
        }
        
        /// <summary>
        /// Collapses ProbeIpsi and ProbeCh2 into the single ProbeMic entry; every other value
        /// throws.
        /// </summary>
        private static ZALNERO.Common.GeneralHardware.Common.OutputTransducer ConvertTransducer(OutputTransducer outputTransducer)
        {
            switch (outputTransducer)
            {
                case OutputTransducer.ProbeIpsi:
                case OutputTransducer.ProbeCh2:
                    {
                        return ZALNERO.Common.GeneralHardware.Common.OutputTransducer.ProbeMic;
                    }

                default:
                    {
                        throw new NotSupportedException("Transducer not supported by impedance: " + outputTransducer);
                    }
            }
        }

        /// <summary>
        /// Only OwaProbe survives the mapping; every other type becomes Undefined rather than
        /// throwing.
        /// </summary>
        private static TransducerType ConvertTransducerType(ZALNERO.Common.GeneralHardware.Common.TransducerType transducerType)
        {
            switch (transducerType)
            {
                case ZALNERO.Common.GeneralHardware.Common.TransducerType.OwaProbe:
                    {
                        return TransducerType.OwaProbe;
                    }

                default:
                    {
                        return TransducerType.Undefined;
                    }
            }
        }

        /// <summary>
        /// Unlike ConvertTransducerType, this throws ArgumentException for any value other than
        /// Undefined and OwaProbe; Undefined passes through and GetStartParameters then rejects it.
        /// </summary>
        internal static HwTransducerType ToHardwareType(TransducerType transducerType)
        {
            switch (transducerType)
            {
                case TransducerType.Undefined:
                    {
                        return HwTransducerType.Undefined;
                    }

                case TransducerType.OwaProbe:
                    {
                        return HwTransducerType.OwaProbe;
                    }

                default:
                    {
                        throw new ArgumentException();
                    }
            }
        }
        
        /// <summary>
        /// Keeps the two outputs distinct for the device, while ConvertTransducer merges them.
        /// </summary>
        internal static HwOutputTransducer ToHardwareOutput(OutputTransducer outputTransducer)
        {
            switch (outputTransducer)
            {
                case OutputTransducer.ProbeIpsi:
                    {
                        return HwOutputTransducer.ProbeIpsi;
                    }

                case OutputTransducer.ProbeCh2:
                    {
                        return HwOutputTransducer.ProbeCh2;
                    }

                default:
                    {
                        throw new NotSupportedException("Transducer not supported by impedance: " + outputTransducer);
                    }
            }
        }

        private void SetDefaultCalibrations(OutputTransducer outputTransducer, TransducerType transducerType, IEnumerable<CalibrationInfo> calibrationInfos)
        {
            // Both conversions run before the loop, so an unsupported output or type throws before
            // any command is sent.
            HwOutputTransducer output = ToHardwareOutput(outputTransducer);
            HwTransducerType transducer = ToHardwareType(transducerType);
            foreach (CalibrationInfo calibrationInfo in calibrationInfos)
            {
                Parameters parameters = GetStartParameters(output, transducer, calibrationInfo);
                // Each info is sent with SetDpPuretoneLevelCalibration; with no infos only the stop
                // command goes out.
                this.hardware.Communication.SendCommand((ushort)Command.SetDpPuretoneLevelCalibration, ref parameters);
            }

            // The closing command carries the output with every other field zero.
            Parameters lastParameters = GetStopParameters(output);
            this.hardware.Communication.SendCommand((ushort)Command.SetDpPuretoneLevelCalibration, ref lastParameters);
        }

        private static Parameters GetStartParameters(HwOutputTransducer output, HwTransducerType transducerType, CalibrationInfo calibrationInfo)
        {
            // The type is the same for every info, so a rejected type throws on the first info
            // before anything is sent. The public path only reaches here with OwaProbe, because
            // Undefined returns earlier.
            if (transducerType == HwTransducerType.Undefined || transducerType == HwTransducerType.Unknown)
            {
                throw new NotSupportedException();
            }

            Parameters parameters = default(Parameters);
            parameters.Write<short>(output);
            // The frequency is sent as its index in StandardFrequencies, so 1000 Hz gives 4. A
            // frequency missing from the table gives the negative complement that
            // Array.BinarySearch returns.
            parameters.Write<short>(Array.BinarySearch(StandardFrequencies, calibrationInfo.Frequency));
            // Levels go out in tenths of a dB, so a MaxLevelSPL of 70 is written as 700; the same
            // value fills the allowed-maximum field below.
            parameters.Write<short>(calibrationInfo.MaxLevelSPL * 10);                       // 0.1 dB SPL
            parameters.Write<short>((short)1);                                               // Switch on/off output signal
            parameters.Write<short>(calibrationInfo.DefaultCalibrationValue * 10);           // 1 = 0.1 dB
            parameters.Write<short>((short)0);
            parameters.Write<short>(calibrationInfo.MaxLevelSPL * 10);                       // Allowed max value in 0.1 dB
            parameters.Write<short>((short)1);                                               // Sets default calibration
            return parameters;
        }

        private static Parameters GetStopParameters(HwOutputTransducer output)
        {
            Parameters parameters = default(Parameters);
            parameters.Write<short>(output);
            parameters.Write<short>((short)0);
            parameters.Write<short>((short)0);
            parameters.Write<short>((short)0);
            parameters.Write<short>((short)0);        // Switch off
            parameters.Write<short>((short)0);
            parameters.Write<short>((short)0);
            parameters.Write<short>((short)0);
            return parameters;
        }

        /// <summary>
        /// Must stay sorted ascending because GetStartParameters binary-searches it. The device
        /// receives each frequency's position in this array, not the frequency itself.
        /// </summary>
        private static readonly int[] StandardFrequencies = new int[] { 125, 250, 500, 750, 1000, 1500, 2000, 3000, 4000, 6000, 8000 };
    }
}
