using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Auxiliary;
using ZALNERO.Common.GeneralHardware.Impedance.Calibration;
using ZALNERO.Common.StandardCommunication;
using Seldavex.Common.HardwareTools.Auxillary;
using GeneralProbeStatus = ZALNERO.Common.GeneralHardware.Auxiliary.ProbeStatus;
using LibraProbeStatus = ZALNERO.Libra.Common.LibraHardware.ProbeStatus;

namespace ZALNERO.Libra.Common.LibraHardware {
    /// <summary>
    /// Probe Status check.
    /// 
    /// Verify probe connection status, get measurements data
    /// </summary>
    internal sealed class ProbeStatusMonitor : IProbeStatusMonitor {
        /// <summary>
        /// Set by Start even when no start command could be sent; IsRunning alone shows whether the
        /// hardware accepted one.
        /// </summary>
        private volatile bool started;
        private readonly LibraHardware hardware;

        #region Constructor

        /// <summary>
        /// Default ctor
        /// </summary>
        /// <param name="hardware">hardware to use</param>
        public ProbeStatusMonitor(LibraHardware hardware) {
            this.hardware = hardware;
            started = false;
            Type = ProbeStatusType.Noise;
            // Noise-check defaults, used until callers change them: 226 goes out as the frequency
            // and 85 as the level (sent as 850).
            Frequency = 226;
            Level = 85;
        }

        #endregion

        #region IProbeStatusMonitor Members

        #region Events
        /// <summary>
        /// Probe data is here (Bulk Event)
        /// </summary>
        public event ProbeDataReadyDelegate ProbeDataReady;

        /// <summary>
        /// New Probe status available
        /// </summary>
        public event ProbeStatusDelegate ProbeStatusEvent {
            add {
                // Duplicate subscriptions are ignored, so a handler added twice still runs once
                // per status change.
                if ((this.probeStatusEvent == null) || (!ContainsDelegate(this.probeStatusEvent.GetInvocationList(), value))) {
                    this.probeStatusEvent += value;
                }
            }
            remove { this.probeStatusEvent -= value; }
        }

        /// <summary>
        /// New Shoulder-Box status available
        /// </summary>
        public event ShoulderBoxStatusDelegate ShoulderBoxStatusEvent;

        /// <summary>
        /// Starts as an empty delegate that callers cannot remove, so InvokeProbeStatus can call it
        /// without a null check.
        /// </summary>
        private ProbeStatusDelegate probeStatusEvent = delegate { };

        #endregion Events

        #region Methods
        /// <summary>
        /// Start the probe status and signal
        /// </summary>
        public void Start() {
            // Receivers are registered on every call, before the started check, so status and bulk
            // events are routed even when no new start command goes out.
            hardware.Communication.SetEventReceiver((ushort)Events.ProbeStatus, Event_ProbeStatus);
            hardware.Communication.SetEventReceiver((ushort)Events.ProbeCheckBulk, ProbeCheckBulkEvent);

            // A monitor already started whose command did not take effect is not retried here. A
            // running one is sent the start command again with the current Type, Frequency and
            // Level.
            if (started && !IsRunning) {
                return;
            }
            SendStartCommand();
            started = true;
        }

        /// <summary>
        /// Stop the probe status and signal
        /// </summary>
        public void Stop() {
            // Receivers are removed before the started check, so events stop being routed even if
            // Start was never called.
            hardware.Communication.RemoveEventReceiver((ushort)Events.ProbeStatus);
            hardware.Communication.RemoveEventReceiver((ushort)Events.ProbeCheckBulk);

            if (!started) {
                return;
            }
            SendStopCommand();
            started = false;
        }
        #endregion Methods

        #region Properties
        /// <summary>
        /// Raised if the monitor is running
        /// </summary>
        public bool IsRunning { get; private set; }

        /// <summary>
        /// Returns the hardware to perform the status check
        /// </summary>
        public ProbeStatusType Type { get; set; }

        /// <summary>
        /// Always true
        /// </summary>
        public bool ProbeConnected {
            get { return true; }
        }

        /// <summary>
        /// Always false
        /// </summary>
        public bool ShoulderBoxConnected {
            get { return false; }
        }

        /// <summary>
        /// Always unknown
        /// </summary>
        public ShoulderBoxStatus ShoulderBoxStatus {
            get { return ShoulderBoxStatus.Unknown; }
        }

        /// <summary>
        /// Status check sweep start frequency
        /// </summary>
        public int Frequency { get; set; }

        /// <summary>
        /// Status check sweep start level
        /// </summary>
        public double Level { get; set; }

        /// <summary>
        /// The probe status that was last read from the hardware
        /// </summary>
        public GeneralProbeStatus ProbeStatus { get; private set; }

        #endregion Properties

        #region Private Functions

        /// <summary>
        /// ProbeCheckBulk event invocation method, parameters are given by compiler
        /// </summary>
        /// <param name="command">Command sent</param>
        /// <param name="parameters">Parameters sent</param>
        /// <param name="data">Data transfered</param>
        /// <param name="dataLength">Data length transferred</param>
        private void ProbeCheckBulkEvent(ushort command, Parameters parameters, Stream data, int dataLength) {
            var channel1Fft = new double[512];
            var channel2Fft = new double[512];
            // FFT dB vales
            data.Seek(0, SeekOrigin.Begin);
            var binaryReader = new BinaryReader(data);
            // Reads up to 512 signed 16-bit values in tenths of a dB: raw -123 becomes -12.3,
            // widened from float (about -12.3000002). A shorter stream ends the loop and leaves
            // the remaining bins at 0.
            for (int bin = 0; bin < 512; bin++) {
                try {
                    int value = binaryReader.ReadInt16();
                    channel1Fft[bin] = value / 10f;
                } catch (EndOfStreamException) {
                    break;
                }
            }
            // Invoke the new data event
            InvokeProbeDataReady(channel1Fft, channel2Fft);
        }

        /// <summary>
        /// Indicates whether the specified System.Array contains the specified System.Object.
        /// </summary>
        /// <param name="list">enumerator of System.Delegate</param>
        /// <param name="value">param to look for</param>
        /// <returns>true if the List contains the specified value; otherwise, false</returns>
        private static bool ContainsDelegate(IEnumerable<Delegate> list, Delegate value) {
            return list.Contains(value);
        }

        /// <summary>
        /// Sends the Start command to the hardware
        /// </summary>
        private void SendStartCommand() {
            // With no connection nothing is sent and IsRunning keeps its previous value.
            if ((hardware.Communication == null) || (!hardware.Connected)) {
                return;
            }

            // Initializing is reported before the command, so listeners see it even when the
            // command then fails.
            InvokeProbeStatus(GeneralProbeStatus.Initializing);

            //  Parameter 1 - Mode - Probe Only
            var parameters = new Parameters();
            // The mode value comes first for both check types; the noise check appends frequency
            // and level after it.
            parameters.Write((short)1);

            try {
                // start the bulk event
                switch (Type) {
                    // Level is sent in tenths, truncated toward zero: 85 becomes 850 and 85.25
                    // becomes 852.
                    case ProbeStatusType.Noise:
                        // Parameter 1 - Output frequency level
                        parameters.Write((short)Frequency);
                        // Parameter 2 - Output Level
                        parameters.Write((short)(Level * 10));

                        // Send start noise sweep command
                        hardware.Communication.SendCommand((ushort)Command.SetControlNoiseCheck, ref parameters);
                        break;

                    case ProbeStatusType.Sig:
                        // Send start signal sweep command
                        hardware.Communication.SendCommand((ushort)Command.SetControlSigCheck, ref parameters);
                        break;
                }

                // Reached only when SendCommand did not throw.
                IsRunning = true;
            }
            catch (CommandFailedException e) {
                // This one error code is reported as NotSupported and any other command failure as
                // Error. Other exception types reach the caller.
                InvokeProbeStatus(e.ErrorCode == 67305504 ? GeneralProbeStatus.NotSupported : GeneralProbeStatus.Error);
            }
        }

        /// <summary>
        /// Sends the Stop command to the hardware
        /// </summary>
        private void SendStopCommand() {
            if ((hardware.Communication != null) && (hardware.Connected)) {
                var parameters = new Parameters();
                parameters.Write((short)0);

                // Type selects which check gets the stop, so it has to be the same value Start
                // used.
                if (Type == ProbeStatusType.Noise) {
                    // Send stop noise sweep command
                    hardware.Communication.SendCommand((ushort)Command.SetControlNoiseCheck, ref parameters);
                }
                else {
                    // Send stop signal sweep command
                    hardware.Communication.SendCommand((ushort)Command.SetControlSigCheck, ref parameters);
                }
            }
            // Cleared even when no stop command could be sent.
            IsRunning = false;
        }


        /// <summary>
        /// Invokes the current ProbeDataReady event
        /// </summary>
        private void InvokeProbeDataReady(double[] ch1Fft, double[] ch2Fft) {
            if (ProbeDataReady != null) {
                ProbeDataReady(ch1Fft, ch2Fft);
            }
        }

        /// <summary>
        /// Calls all ProbeStatus events
        /// </summary>
        /// <param name="command">Event command</param>
        /// <param name="parameters">Event params</param>
        /// <param name="data">Event data</param>
        /// <param name="dataLength">Data length</param>
        private void Event_ProbeStatus(ushort command, Parameters parameters, Stream data, int dataLength) {
            // Error and TestEnd are dropped: neither ProbeStatus nor listeners are updated for
            // them.
            switch ((LibraProbeStatus)parameters.ReadUInt16()) {
                case LibraProbeStatus.Error:
                case LibraProbeStatus.TestEnd:
                    return;
                case LibraProbeStatus.Blocked:
                    InvokeProbeStatus(GeneralProbeStatus.Blocked);
                    break;
                case LibraProbeStatus.InEar:
                case LibraProbeStatus.InEarAndSeal:
                    InvokeProbeStatus(GeneralProbeStatus.InEar);
                    break;
                case LibraProbeStatus.Testing:
                case LibraProbeStatus.Pause:
                    InvokeProbeStatus(GeneralProbeStatus.Testing);
                    break;
                case LibraProbeStatus.InEarLeaking:
                    InvokeProbeStatus(GeneralProbeStatus.Leaking);
                    break;                
                case LibraProbeStatus.EarWax:
                    InvokeProbeStatus(GeneralProbeStatus.EarWax);
                    break;
                case LibraProbeStatus.Noisy:
                    InvokeProbeStatus(GeneralProbeStatus.Noisy);
                    break;
                case LibraProbeStatus.StimulusLevelExceeded:
                    InvokeProbeStatus(GeneralProbeStatus.StimulusLevelExceeded);
                    break;
                case LibraProbeStatus.Off:
                    InvokeProbeStatus(GeneralProbeStatus.Off);
                    break;
                default:
                    // Any unlisted hardware status is reported as None.
                    InvokeProbeStatus(GeneralProbeStatus.None);
                    break;
            }
        }

        /// <summary>
        /// Invokes the ProbeStatusEvent
        /// </summary>
        /// <param name="status">Probe status to invoke</param>
        private void InvokeProbeStatus(GeneralProbeStatus status) {
            ProbeStatus = status;
            probeStatusEvent(status);
        }

        #endregion Private Functions

        #endregion
    }
}
