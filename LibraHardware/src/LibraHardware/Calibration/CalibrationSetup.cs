/*
 * Keeps the map from output transducers to transducer types that the device reports, and sends
 * changes back to the device. Load reads the probe status and all transducer types. The indexer
 * setter marks a change as pending, and Apply sends the probe type with a fixed cable type only
 * when a change is pending, then always applies the impedance setup for the probe. Device status
 * events, or ProgramCableType reading the configuration back, update the probe status, probe type
 * and cable type, and then raise ProbeShoulderBoxStatusChanged, which CalibrationManager uses as
 * its boot signal. ImpedanceSetup and DpoaeSetup are created here and get this instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZALNERO.Common.GeneralHardware.Auxiliary;
using ZALNERO.Common.GeneralHardware.Common;
using ZALNERO.Common.GeneralHardware.Common.Calibration;
using ZALNERO.Common.GeneralHardware.Impedance.Calibration;
using ZALNERO.Common.GeneralHardware.OAE.Calibration;
using ZALNERO.Common.StandardCommunication;
using ZALNERO.Libra.Common.LibraHardware.Calibration;
using OutputTransducer = ZALNERO.Common.GeneralHardware.Impedance.Calibration.OutputTransducer;

namespace ZALNERO.Libra.Common.LibraHardware.Calibration
{
    internal class CalibrationSetup : ZALNERO.Common.GeneralHardware.Common.Calibration.ICalibrationSetup, IHardwareUser
    {
        /// <summary>
        /// Set by the indexer setter. Cleared by Load, by Apply, and by a status event that reports
        /// a change in probe status.
        /// </summary>
        private bool outputsChanged;
        private readonly IHardware hardware;
        /// <summary>
        /// Holds the raw Int16 from the device. It is compared with each status event to detect
        /// changes.
        /// </summary>
        private short probeStatus;
        private readonly ImpedanceSetup impedanceSetup;
        private readonly DpoaeSetup dpoaeSetup;
        private HwTransducerType probeTranducerType = HwTransducerType.Unknown;
        private readonly Dictionary<ZALNERO.Common.GeneralHardware.Common.OutputTransducer, ZALNERO.Common.GeneralHardware.Common.TransducerType> outputTypes =
            new Dictionary<ZALNERO.Common.GeneralHardware.Common.OutputTransducer, ZALNERO.Common.GeneralHardware.Common.TransducerType>();
        /// <summary>
        /// Starts at -2, the value ProgramCableType rejects as the unsupported mode. The first
        /// status event replaces it with OwaCable.
        /// </summary>
        private CableType cableType = (CableType)(-2);

        public event ProbeShoulderBoxStatusChangedDelegate ProbeShoulderBoxStatusChanged = (c, d) => { };

        public CalibrationSetup(IHardware hardware)
        {
            this.hardware = hardware;
            impedanceSetup = new ImpedanceSetup(this, hardware);
            dpoaeSetup = new DpoaeSetup(this, hardware);
        }

        public void Load()
        {
            var parameters = new Parameters();
            var communication = hardware.Communication;
            try
            {
                communication.SendCommand((ushort)Command.GetHardwareConfig, ref parameters);
            }
            catch (Exception)
            {
            }

            // The hardware-config reply holds two Int16 values that are skipped, then the probe
            // status.
            parameters.ReadInt16();
            parameters.ReadInt16();
            probeStatus = parameters.ReadInt16();

            // Clearing first removes entries left from an earlier load. LoadOutputTypes(false)
            // then fills all five outputs.
            outputTypes.Clear();
            LoadOutputTypes(false);

            // Load leaves nothing pending, so Apply does not resend SetTransducerType right after it.
            outputsChanged = false;
        }

        public IImpedanceSetup ImpedanceSetup
        {
            get { return impedanceSetup; }
        }

        public IDpoaeSetup DpoaeSetup
        {
            get { return dpoaeSetup; }
        }

        /// <summary>
        /// Yields only these two outputs, although the map may also hold Contra and the External
        /// outputs.
        /// </summary>
        public IEnumerable<ZALNERO.Common.GeneralHardware.Common.OutputTransducer> SupportedOutputs
        {
            get
            {
                yield return ZALNERO.Common.GeneralHardware.Common.OutputTransducer.ProbeMic;
                yield return ZALNERO.Common.GeneralHardware.Common.OutputTransducer.Ipsi;
            }
        }

        public ZALNERO.Common.GeneralHardware.Common.TransducerType this[ZALNERO.Common.GeneralHardware.Common.OutputTransducer output]
        {
            // The Dictionary getter throws KeyNotFoundException for an output that no load or
            // status event has set, for example any output before Load.
            get { return outputTypes[output]; }
            set
            {
                outputsChanged = true;
                outputTypes[output] = value;
            }
        }

        public IEnumerable<ZALNERO.Common.GeneralHardware.Common.TransducerType> GetSupportedTransducerTypes(ZALNERO.Common.GeneralHardware.Common.OutputTransducer outputTransducer)
        {
            // Only ProbeMic offers a type, OwaProbe. Every other output yields an empty sequence.
            if (outputTransducer == ZALNERO.Common.GeneralHardware.Common.OutputTransducer.ProbeMic)
            {
                yield return ZALNERO.Common.GeneralHardware.Common.TransducerType.OwaProbe;
            }
        }

        public void Apply()
        {
            if (outputsChanged)
            {
                var p = new Parameters();
                p.Clear();
                // Uses ImpedanceSetup's ConvertTransducerType on the ProbeMic type and always
                // pairs it with OwaCable.
                p.Write((short)(ushort)ZALNERO.Libra.Common.LibraHardware.Calibration.ImpedanceSetup.ConvertTransducerType(this[ZALNERO.Common.GeneralHardware.Common.OutputTransducer.ProbeMic]));
                p.Write((short)CableType.OwaCable);
                hardware.Communication.SendCommand((ushort)Command.SetTransducerType, ref p);
            }

            // Runs whether or not any output type changed.
            impedanceSetup.Apply(OutputTransducer.Probe);

            outputsChanged = false;
        }

        public bool ProbeStatusOn
        {
            get
            {
                // Only the value 1 counts as on, while the status event treats any nonzero value
                // as a present probe.
                if (probeStatus == 1) { return true; }
                return false;
            }
        }

        /// <summary>
        /// Always false, so Reload always passes probeOnly as true.
        /// </summary>
        public static bool ShoulderBoxStatusOn
        {
            get { return false; }
        }

        public void Reload()
        {
            // Rereads only ProbeMic and Ipsi, and the map is not cleared, so other entries keep
            // their earlier values.
            LoadOutputTypes(!ShoulderBoxStatusOn);
        }

        public CableType CableType
        {
            get { return cableType; }
        }

        public void ProgramCableType(CableType cableType, ZALNERO.Common.GeneralHardware.Common.TransducerType transducerType)
        {
            // Rejects the same -2 value that cableType starts with.
            if (cableType == (CableType)(-2))
            {
                throw new NotSupportedException("The cable cannot be set to unsupported mode.");
            }

            var parameters = new Parameters();
            parameters.Write((short)ConvertTransducerType(transducerType));
            parameters.Write((short)cableType);
            hardware.Communication.SendCommand((ushort)Command.SetTransducerType, ref parameters);

            var p = new Parameters();
            // Reads the configuration back and passes the reply through the status-event handler.
            // This updates probeStatus and cableType and raises ProbeShoulderBoxStatusChanged at
            // once.
            hardware.Communication.SendCommand((ushort)Command.GetHardwareAndTransducerConfig, ref p);
            Event_ProbeShoulderBoxStatus((ushort)Command.GetHardwareAndTransducerConfig, p, null, 0);
        }

        public void Connect(LibraHardware hardware)
        {
            hardware.SetEventReceiver(Events.ProbeShoulderBoxStatus, Event_ProbeShoulderBoxStatus);
        }

        public void Disconnect(LibraHardware hardware)
        {
            hardware.RemoveEventReceiver(Events.ProbeShoulderBoxStatus);
        }

        private static ZALNERO.Common.GeneralHardware.Common.TransducerType ReadNextType(ref Parameters parameters)
        {
            return ConvertTransducerType((HwTransducerType)parameters.ReadInt16());
        }

        private static ZALNERO.Common.GeneralHardware.Common.TransducerType ConvertTransducerType(HwTransducerType hwTransducerType)
        {
            // Any hardware type other than OwaProbe maps to Undefined.
            if (hwTransducerType == HwTransducerType.OwaProbe)
                return ZALNERO.Common.GeneralHardware.Common.TransducerType.OwaProbe;
            return ZALNERO.Common.GeneralHardware.Common.TransducerType.Undefined;
        }

        /// <summary>
        /// The reverse mapping throws NotSupportedException for any type other than Undefined or
        /// OwaProbe.
        /// </summary>
        private static HwTransducerType ConvertTransducerType(ZALNERO.Common.GeneralHardware.Common.TransducerType transducerType)
        {
            switch (transducerType)
            {
                case ZALNERO.Common.GeneralHardware.Common.TransducerType.Undefined:
                    return HwTransducerType.Undefined;
                case ZALNERO.Common.GeneralHardware.Common.TransducerType.OwaProbe:
                    return HwTransducerType.OwaProbe;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Packs three Int16 values in the order calibration type, output, calibration signal.
        /// </summary>
        internal static Parameters GetParameters(HwOutputTransducer output, short calType, short calSignal)
        {
            var parameters = new Parameters();
            parameters.Write(calType);
            parameters.Write((short)output);
            parameters.Write(calSignal);
            return parameters;
        }

        private void Event_ProbeShoulderBoxStatus(ushort command, Parameters parameters, Stream data, int dataLength)
        {
            // The payload holds the probe status, two skipped Int16 values, and then the probe
            // transducer type.
            short newProbeStatus = parameters.ReadInt16();
            parameters.ReadInt16();
            parameters.ReadInt16();
            probeTranducerType = (HwTransducerType)parameters.ReadInt16();

            // If the status changed, only ProbeMic is set (to the reported type if a probe is
            // present, else Undefined) and any pending change is dropped. If it did not change,
            // ProbeMic and Ipsi both take the reported type and outputsChanged is left as it was.
            // For example, going from 0 to 1 with an OwaProbe sets ProbeMic to OwaProbe.
            if (probeStatus != newProbeStatus)
            {
                if (newProbeStatus != 0)
                {
                    outputTypes[ZALNERO.Common.GeneralHardware.Common.OutputTransducer.ProbeMic] = ConvertTransducerType(probeTranducerType);
                }
                else
                {
                    outputTypes[ZALNERO.Common.GeneralHardware.Common.OutputTransducer.ProbeMic] = ZALNERO.Common.GeneralHardware.Common.TransducerType.Undefined;
                }
                outputsChanged = false;
            }
            else
            {
                SetOutputTypes(probeTranducerType);
            }

            probeStatus = newProbeStatus;
            // Every status event sets the cable type to OwaCable.
            cableType = CableType.OwaCable;

            // The second flag is always false. The first is true for any nonzero status.
            ProbeShoulderBoxStatusChanged(probeStatus != 0, false);
        }

        /// <summary>
        /// The reply holds two skipped Int16 values, then the reference type for ProbeMic and Ipsi.
        /// Unless probeOnly is set, it continues with Contra, one skipped type, and a type shared
        /// by both External outputs. Each value is converted by ReadNextType, so unknown codes
        /// become Undefined.
        /// </summary>
        private void LoadOutputTypes(bool probeOnly)
        {
            var parameters = new Parameters();
            hardware.Communication.SendCommand((ushort)Command.GetTransducerTypes, ref parameters);

            parameters.ReadInt16();
            parameters.ReadInt16();
            ZALNERO.Common.GeneralHardware.Common.TransducerType refTransducerType = ReadNextType(ref parameters);
            outputTypes[ZALNERO.Common.GeneralHardware.Common.OutputTransducer.ProbeMic] = refTransducerType;
            outputTypes[ZALNERO.Common.GeneralHardware.Common.OutputTransducer.Ipsi] = refTransducerType;

            if (probeOnly)
                return;

            outputTypes[ZALNERO.Common.GeneralHardware.Common.OutputTransducer.Contra] = ReadNextType(ref parameters);
            ReadNextType(ref parameters);

            ZALNERO.Common.GeneralHardware.Common.TransducerType extTransducerType = ReadNextType(ref parameters);
            outputTypes[ZALNERO.Common.GeneralHardware.Common.OutputTransducer.ExternalLeft] = extTransducerType;
            outputTypes[ZALNERO.Common.GeneralHardware.Common.OutputTransducer.ExternalRight] = extTransducerType;
        }

        /// <summary>
        /// Gives Ipsi the same type as ProbeMic, as LoadOutputTypes does.
        /// </summary>
        private void SetOutputTypes(HwTransducerType probeTranducerType)
        {
            outputTypes[ZALNERO.Common.GeneralHardware.Common.OutputTransducer.ProbeMic] = ConvertTransducerType(probeTranducerType);
            outputTypes[ZALNERO.Common.GeneralHardware.Common.OutputTransducer.Ipsi] = ConvertTransducerType(probeTranducerType);
        }
    }
}
