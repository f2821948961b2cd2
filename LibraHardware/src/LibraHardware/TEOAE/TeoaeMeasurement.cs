/*
 * Drives a TEOAE measurement on the Libra hardware: it turns the settings held in its properties
 * into setup commands, starts and controls the test, and passes the hardware's asynchronous
 * reports on to subscribers. Activate starts a BackgroundWorker and registers the Event_*
 * receivers; each receiver parses its Parameters under LockObject into a reused payload field and
 * queues a ThreadEventType through AddEvent. The worker wakes on the ManualResetEvent and raises
 * the matching public events. Start calls TransferSettings, which sends band setup, second setup,
 * noise limit and main setup in that order. DeActivate switches the probe check off, removes the
 * receivers and stops the worker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.TEOAE;
using ZALNERO.Common.StandardCommunication;

namespace ZALNERO.Libra.Common.LibraHardware.TEOAE
{
    using ProbeStatus = ZALNERO.Common.GeneralHardware.TEOAE.TEProbeStatus;

    internal class TeoaeMeasurement : MeasurementBase, ITEOAEMeasurement
    {
        /// <summary>
        /// Payload fields are reused and overwritten by each hardware report. If two reports of one
        /// type queue before the worker runs, both dispatches see the latest values.
        /// </summary>
        private BulkData eventBulkData;
        private EndTestData eventEndResult;
        private Ear earside;
        private bool paused;
        /// <summary>
        /// Last raw probe status word. The worker reads it when raising onTEProbeStatus, and
        /// Activate resets it to 0.
        /// </summary>
        private int eventProbeStatus;

        public event OnTEDataReadyDelegate onTEDataReady;
        public event OnEndTestDelegate onTEEndTest;
        public event OnTEOAEProbeDelegate onTEProbeStatus;
        public event OnTEOAEBulkDataDelegate onTEBulkData;
        public event OnTEOAESyncDelegate onTEOAESync;
        public event OnTEBandDataDelegate onTEBandData;

        /// <summary>
        /// Number of points in each spectrum list of the bulk data, which is half of FFTSize.
        /// </summary>
        private const int FftDataSize = 256;
        private const int samplingRate = 22050;

        /// <summary>
        /// Recording window in the same units as the protocol. SendSetup sends it in tenths, so the
        /// defaults 4 and 18 go out as 40 and 180.
        /// </summary>
        public double RecordingWindowsStart { get; set; } = 4;

        public double RecordingWindowsEnd { get; set; } = 18;

        public double MaxRecordingWindowsEnd { get; } = 23;

        /// <summary>
        /// Kinds of work queued for the worker thread. Each maps to exactly one public event.
        /// </summary>
        private enum ThreadEventType
        {
            TeDataReady = 2,
            TeEndTest = 3,
            TeProbeStatus = 4,
            TeBulkData = 5,
            TeBandData = 6
        }

        /// <summary>
        /// Dispatches the queued events on its own thread, so subscribers are never called from the
        /// receiver callbacks.
        /// </summary>
        private readonly BackgroundWorker eventBackgroundWorker = new BackgroundWorker();
        /// <summary>
        /// Manual reset, so the signal stays set until the worker has drained the list. Both the
        /// reset and the clear happen under LockObject.
        /// </summary>
        private readonly ManualResetEvent eventReady = new ManualResetEvent(false);
        /// <summary>
        /// Loop flag for the worker. Activate sets it, and DeActivate and RunWorkerCompleted clear
        /// it.
        /// </summary>
        private bool eventThreadRunning = true;
        private readonly List<ThreadEventType> eventList = new List<ThreadEventType>();
        private readonly RunningData eventReadyData = new RunningData();
        private readonly BandData eventBandData = new BandData();
        /// <summary>
        /// Band criteria sent one command each by SendBandSetup. Their count is also sent in the
        /// main setup when stop criteria are on.
        /// </summary>
        private readonly List<TEBandSettings> bandSettings = new List<TEBandSettings>();

        public TeoaeMeasurement(LibraHardware hardware)
            : base(hardware)
        {
            eventBackgroundWorker.DoWork += eventBackgroundWorker_DoWork;
            eventBackgroundWorker.RunWorkerCompleted += eventBackgroundWorker_RunWorkerCompleted;
        }

        /// <summary>
        /// Runs after DoWork returns or throws, for example when a subscriber throws. Clearing the
        /// flag keeps it in step with the stopped worker.
        /// </summary>
        private void eventBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            eventThreadRunning = false;
        }

        /// <summary>
        /// Static, so every TeoaeMeasurement instance shares one lock. It guards the queue, the
        /// payload fields and each command send. Monitor locks are reentrant, so AddEvent may be
        /// called while a receiver already holds it.
        /// </summary>
        private static readonly object LockObject = new object();

        /// <summary>
        /// Waits for a signal, then raises one event per queued entry in queue order. Subscribers
        /// run while LockObject is held, so incoming hardware reports and commands sent from other
        /// threads wait until they return.
        /// </summary>
        private void eventBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            while (eventThreadRunning)
            {
                eventReady.WaitOne();
                // DeActivate clears the flag before it signals, so a wake caused by shutdown
                // leaves at once and drops anything still queued.
                if (!eventThreadRunning)
                    return;
                lock (LockObject)
                {
                    foreach (ThreadEventType eventType in eventList)
                    {
                        if (eventType == ThreadEventType.TeProbeStatus && onTEProbeStatus != null)
                        {
                            // The 0xFFFF mask keeps only the low 16 bits. A negative Int16 read by
                            // Event_TEOAEProbeStatus therefore gives at most 0xFFFF and not a
                            // negative value.
                            int statusBits = eventProbeStatus & 0xFFFF;
                            ProbeStatus status;
                            // A single status bit maps onto the ProbeStatus value with the same number.
                            if ((statusBits & (statusBits - 1)) == 0)
                                status = (ProbeStatus)statusBits;
                            else
                                status = default(ProbeStatus);
                            onTEProbeStatus(status);
                        }
                        if (eventType == ThreadEventType.TeDataReady)
                            if (onTEDataReady != null)
                                onTEDataReady(eventReadyData);
                        if (eventType == ThreadEventType.TeBulkData)
                            if (onTEBulkData != null)
                                onTEBulkData(eventBulkData);
                        if (eventType == ThreadEventType.TeEndTest)
                            if (onTEEndTest != null)
                                onTEEndTest(eventEndResult);
                        if (eventType == ThreadEventType.TeBandData)
                            if (onTEBandData != null)
                                onTEBandData(eventBandData);
                    }
                    // Clearing the list and resetting the signal inside the same lock that
                    // AddEvent takes means an entry added later always sets the signal again, so
                    // none is lost.
                    eventList.Clear();
                    eventReady.Reset();
                }
            }
        }

        /// <summary>
        /// Queues one entry and wakes the worker. The receivers call it while they already hold
        /// LockObject.
        /// </summary>
        private void AddEvent(ThreadEventType type)
        {
            lock (LockObject)
            {
                eventList.Add(type);
                eventReady.Set();
            }
        }

        #region Settings
        public int TestIndex { get; set; }

        public int MeasurementID { get; set; }

        public StimulusPolarity StimulusPolarity { get; set; }

        public StimulusType StimulusType { get; set; }

        public int StimulusTolerance { get; set; }

        public int Fmp { get; set; }

        public int WaveReproducability { get; set; }

        public double WaveReproducabilityStart { get; set; }

        public double WaveReproducabilityEnd { get; set; }

        public bool AmbPressure { get; set; }

        public int TestDuration { get; set; }

        public bool DurationAsSeconds { get; set; }

        public int StimulusLevel { get; set; }

        public int NoOfBandsToPass { get; set; }

        public int Pressure { get; set; }

        public int PressureTolerance { get; set; }

        public int MinSweepCount { get; set; }

        /// <summary>
        /// Set by Extend, Pause, Resume and a successful TransferSettings, and cleared by Stop.
        /// Event_TEOAERunningStatus drops running data while it is false.
        /// </summary>
        public bool Running { get; private set; }
        #endregion

        public ViewMode TEView { get; set; }

        public bool PassReferEnabled { get; set; }

        public bool StopCriteriaEnabled { get; set; }

        public int MinTotalOAE { get; set; }

        public int MinOAE { get; set; }

        public MaskingSignal Masking { get; set; }

        public int HiPassFilter { get; set; }

        public bool ShowSNROnBar { get; set; }

        /// <summary>
        /// Returns the handled ear side. Left = 1 or right = 2.
        /// </summary>
        public Ear EarSide
        {
            get { return earside; }
            // A change is sent to the device at once when hardware exists. Without hardware the
            // value is only stored.
            set
            {
                earside = value;
                if (hardware != null)
                    SendSetEarside(((LibraHardware)hardware).Communication);
            }
        }

        /// <summary>
        /// Returns FFT size. N.B. the number of data point is half of what must be transfered.
        /// </summary>
        public int FFTSize
        {
            // 2 × 256 = 512.
            get { return 2 * FftDataSize; }
        }

        /// <summary>
        /// Returns the sampling rate of times data including FFT.
        /// </summary>
        public int SamplingRate { get { return samplingRate; } }

        /// <summary>
        /// Gets or sets the allowed noise level. Unit: microbar.
        /// </summary>
        public int MaxNoiseLevel { get; set; }

        /// <summary>
        /// Stores the level and sends only the noise limit command. SendSetup sends the same value
        /// again in tenths on the next start.
        /// </summary>
        public void NewMaxNoiseLevel(int level)
        {
            MaxNoiseLevel = level;
            SendSetNoiseLimit(((LibraHardware)hardware).Communication);
        }

        /// <summary>
        /// Running is set even if the send is skipped because the link is down, or if the command
        /// fails. SendStart swallows CommandFailedException.
        /// </summary>
        public void Extend()
        {
            SendStart(((LibraHardware)hardware).Communication, StartCommand.Extend);
            Running = true;
        }

        /// <summary>
        /// Clears Running before sending, so running-status reports that arrive during the stop are
        /// already ignored. A second call does nothing.
        /// </summary>
        public void Stop()
        {
            if (Running)
            {
                Running = false;
                SendStart(((LibraHardware)hardware).Communication, StartCommand.Stop);
            }
        }

        /// <summary>
        /// Running stays true while paused, so running-status data is still parsed and delivered.
        /// </summary>
        public void Pause()
        {
            SendStart(((LibraHardware)hardware).Communication, StartCommand.Pause);
            Running = true;
            paused = true;
        }

        /// <summary>
        /// The resume command is sent only after Pause, but Running is set true either way.
        /// </summary>
        public void Resume()
        {
            if (paused)
                SendStart(((LibraHardware)hardware).Communication, StartCommand.Resume);
            Running = true;
            paused = false;
        }

        public override int MeasurementId
        {
            // Fixed value returned for this measurement. Its meaning is not defined here.
            get { return 524289; }
        }

        public override bool GetFeatureSupported(string name)
        {
            return false;
        }

        public override Type GetInterfaceType
        {
            get { return typeof(ITEOAEMeasurement); }
        }

        public bool ForcedStart { get; set; }

        /// <summary>
        /// Records starttime after the settings are sent. Event_TEOAEEndStatus uses it to filter
        /// end reports that come soon after the start.
        /// </summary>
        public void Start()
        {
            TransferSettings(((LibraHardware)hardware).Communication, false);
            starttime = DateTime.Now;
        }

        DateTime starttime;
        /// <summary>
        /// Unlike the public Start, this path leaves starttime unchanged.
        /// </summary>
        protected override void Start(IStandardCommunication comm, bool commandLogMode)
        {
            TransferSettings(comm, commandLogMode);
        }

        /// <summary>
        /// Does nothing when there is no hardware or it is not connected.
        /// BackgroundWorker.RunWorkerAsync throws if the worker is still busy, so the previous
        /// worker must have finished before Activate is called again.
        /// </summary>
        public void Activate()
        {
            if (hardware == null || !((LibraHardware)hardware).Communication.Connected)
                return;

            eventReady.Reset();
            // Set before the worker starts, so a DeActivate that comes first still stops it.
            eventThreadRunning = true;
            eventBackgroundWorker.RunWorkerAsync();

            // Starting the probe status at 0 means the first non-zero report from
            // Event_TEOAEProbeStatus counts as a change and is delivered.
            eventList.Clear();
            eventProbeStatus = 0;
            LibraHardware.SetEventReceiver(((LibraHardware)hardware).Communication, Events.TEOAERunningStatus, Event_TEOAERunningStatus);
            LibraHardware.SetEventReceiver(((LibraHardware)hardware).Communication, Events.TEOAETestEnded, Event_TEOAEEndStatus);
            LibraHardware.SetEventReceiver(((LibraHardware)hardware).Communication, Events.ProbeStatus, Event_TEOAEProbeStatus);
            LibraHardware.SetEventReceiver(((LibraHardware)hardware).Communication, Events.TEOAEBulkData, Event_TEOAEBulkData);
            LibraHardware.SetEventReceiver(((LibraHardware)hardware).Communication, Events.TEOAEBandStatus, Event_TEOAEBandStatus);
            LibraHardware.SetEventReceiver(((LibraHardware)hardware).Communication, Events.ProbeShoulderBoxStatus, Event_ProbeShoulderBoxStatus);
            if (!((LibraHardware)hardware).Communication.Connected)
                return;
            // Turns the probe check on only after all receivers are registered, so the first
            // reports it triggers are caught.
            SendSetProbeCheck(((LibraHardware)hardware).Communication, true);
        }

        /// <summary>
        /// The probe check is switched off (on a connected device) and the receivers are removed
        /// before the worker is stopped. The flag has to be cleared before the signal is set so
        /// that the woken worker leaves its loop.
        /// </summary>
        public void DeActivate()
        {
            if (hardware == null)
                return;
            // Switched off before the receivers are removed. SendSetProbeCheck returns early on a
            // disconnected link and ignores any failure, so the cleanup still runs.
            SendSetProbeCheck(((LibraHardware)hardware).Communication, false);

            LibraHardware.RemoveEventReceiver(((LibraHardware)hardware).Communication, Events.TEOAERunningStatus);
            LibraHardware.RemoveEventReceiver(((LibraHardware)hardware).Communication, Events.TEOAETestEnded);
            LibraHardware.RemoveEventReceiver(((LibraHardware)hardware).Communication, Events.ProbeStatus);
            LibraHardware.RemoveEventReceiver(((LibraHardware)hardware).Communication, Events.TEOAEBulkData);
            LibraHardware.RemoveEventReceiver(((LibraHardware)hardware).Communication, Events.ProbeShoulderBoxStatus);
            LibraHardware.RemoveEventReceiver(((LibraHardware)hardware).Communication, Events.TEOAEBandStatus);

            LibraHardware lhw = (LibraHardware)hardware;
            lhw.CalibrationSetup.Connect(lhw);

            // The flag must be cleared before Set. See the summary above.
            eventThreadRunning = false;
            eventReady.Set();
        }

        public void AddbandCriteria(TEBandSettings set)
        {
            bandSettings.Add(set);
        }

        /// <summary>
        /// Returns the live list, not a copy. Changes made by the caller affect the next
        /// SendBandSetup and the band count in SendSetup.
        /// </summary>
        public List<TEBandSettings> GetBandCriteria()
        {
            return bandSettings;
        }

        public void ClearCriteria()
        {
            bandSettings.Clear();
        }

        #region Message Transfer

        /// <summary>
        /// The main setup is sent last, after the band and second setups. In command-log mode the
        /// graph setup is added, the noise limit is left out and SendSetup skips the forced-start
        /// command. Otherwise Running becomes true only when SendSetup reports a connected link.
        /// </summary>
        private void TransferSettings(IStandardCommunication comm, bool commandLogMode)
        {
            if (commandLogMode)
            {
                SendGraphSetup(comm);
                SendBandSetup(comm);
                SendSetup2(comm);
                SendSetup(comm, commandLogMode);
            }
            else
            {
                SendBandSetup(comm);
                SendSetup2(comm);
                SendSetNoiseLimit(comm);
                if (SendSetup(comm, commandLogMode))
                    Running = true;
            }
        }

        private void SendGraphSetup(IStandardCommunication comm)
        {
            if (!comm.Connected)
                return;
            lock (LockObject)
            {
                Parameters par = new Parameters();
                int hires = TEView == ViewMode.HiresData ? 1 : 0;
                // The low byte is 1 when the duration counts sweeps and 0 when it counts seconds,
                // and bit 8 marks the hi-res view. For example, sweeps with hi-res gives 1 | 0x100
                // = 0x0101.
                int durationAndHires = (DurationAsSeconds ? 0 : 1) | (hires << 8);

                par.Write<ushort>((ushort)durationAndHires);
                // The low byte carries PassReferEnabled and the high byte is set when ShowSNROnBar
                // is off. For example, pass/refer on with SNR hidden gives 0x0101.
                if (PassReferEnabled)
                    par.Write<ushort>((ushort)(ShowSNROnBar ? 0x0001 : 0x0101));
                else
                    par.Write<ushort>((ushort)(ShowSNROnBar ? 0x0000 : 0x0100));

                // Simple view sends 1, and any other view sends 3.
                par.Write<ushort>((ushort)(TEView == ViewMode.Simple ? 1 : 0x0003));
                par.Write<ushort>((ushort)(AmbPressure ? 0 : 1));
                LibraHardware.SendCommand(comm, Command.TEOAEGraphSetup, ref par);
            }

        }

        private void SendBandSetup(IStandardCommunication comm)
        {
            if (!comm.Connected)
                return;
            lock (LockObject)
            {
                Parameters par = new Parameters();
                // A leading command with a single zero word comes before the bands. One command
                // per band follows with eight words each, and the SNR is sent in tenths (6 dB
                // becomes 60).
                par.Write<ushort>((ushort)0);
                LibraHardware.SendCommand(comm, Command.TEOAESetBandSetup, ref par);
                foreach (var item in bandSettings)
                {
                    par = new Parameters();
                    par.Write<ushort>(item.bandNumber);
                    par.Write<ushort>(item.startFreq);
                    par.Write<ushort>(item.stopFreq);
                    par.Write<ushort>(item.mandatory ? (ushort)1 : (ushort)0);
                    par.Write<ushort>(10 * item.SNR);
                    par.Write<ushort>(item.exactStartFreq);
                    par.Write<ushort>(item.exactStopFreq);
                    par.Write<ushort>(item.centerFreq);
                    LibraHardware.SendCommand(comm, Command.TEOAESetBandSetup, ref par);
                }
            }
        }

        private bool SendSetup(IStandardCommunication comm, bool commandLogMode)
        {
            if (!comm.Connected)
                return false;
            lock (LockObject)
            {
                Parameters par = new Parameters();
                if (!commandLogMode)
                {
                    // The forced-start command reuses par, so the Clear below is needed before the
                    // setup words are written.
                    par.Write<ushort>(ForcedStart ? (ushort)1 : (ushort)0);
                    LibraHardware.SendCommand(comm, Command.SetForcedStart, ref par);
                }
                par.Clear();

                par.Write<ushort>((ushort)2);//unknown
                // Stimulus codes: Click is 0, ClickPlus is 1, Click80 is 4 and ClickPlus80 is 5.
                // Any other type is sent as 0.
                if (StimulusType == StimulusType.Click)
                    par.Write<ushort>((ushort)0);
                else if (StimulusType == StimulusType.Click80)
                    par.Write<ushort>((ushort)4);
                else if (StimulusType == StimulusType.ClickPlus)
                    par.Write<ushort>((ushort)1);
                else if (StimulusType == StimulusType.ClickPlus80)
                    par.Write<ushort>((ushort)5);
                else par.Write<ushort>((ushort)0);
                // Zero or negative durations are sent as 0. Otherwise seconds go out as they are
                // and sweep counts are negated, so 260 sweeps become -260.
                if (TestDuration <= 0 || TestDuration == -32000)
                    par.Write<short>((Int16)0);
                else
                {
                    if (DurationAsSeconds)
                        par.Write<short>(TestDuration);
                    else
                        par.Write<short>(-TestDuration);
                }
                par.Write<ushort>(StimulusLevel * 10);
                par.Write<ushort>((ushort)0);//(Unknown) Two more to follow
                par.Write<ushort>(RecordingWindowsStart * 10);    // Start time
                par.Write<ushort>(RecordingWindowsEnd * 10);      // Stop time
                par.Write<ushort>(WaveReproducabilityStart * 10); // Start time for waveform reproducability
                par.Write<ushort>(WaveReproducabilityEnd * 10);   // Stop time
                // Pass/refer takes priority. Only when it is off and stop criteria are on is the
                // number of configured bands sent. Otherwise 0 is sent.
                if (PassReferEnabled)
                    par.Write<ushort>(NoOfBandsToPass);
                else if (StopCriteriaEnabled)
                    par.Write<ushort>(bandSettings.Count);
                else
                    par.Write<ushort>((ushort)0);
                par.Write<ushort>(WaveReproducability);
                // The noise limit is in tenths, as in SendSetNoiseLimit. A level of 30 goes out as
                // 300.
                par.Write<ushort>(MaxNoiseLevel * 10);
                par.Write<ushort>(StimulusTolerance);
                par.Write<ushort>(Fmp);
                par.Write<ushort>((ushort)0);//(Unknown)
                LibraHardware.SendCommand(comm, Command.TEOAESetSetup, ref par);
            }
            // True whenever the link was connected at entry, whatever the device answered.
            return true;
        }

        private void SendSetup2(IStandardCommunication comm)
        {
            if (!comm.Connected)
                return;
            lock (LockObject)
            {
                Parameters par = new Parameters();
                // Nine words in fixed order. Only the minimum total OAE is scaled to tenths, and
                // the minimum OAE is sent unscaled.
                par.Write<ushort>(MinSweepCount);
                par.Write<short>(Pressure); // Pressure
                par.Write<ushort>(PressureTolerance);   // Pressure Tolerance
                par.Write<ushort>((int)Masking); //Noise manager 
                par.Write<short>(10 * MinTotalOAE); // Minimum total OAE
                par.Write<ushort>(HiPassFilter);
                par.Write<ushort>(StopCriteriaEnabled ? 1 : 0);
                par.Write<ushort>(MeasurementID);
                par.Write<short>(MinOAE); // Minimum OAE
                LibraHardware.SendCommand(comm, Command.TEOAESetSetup2, ref par);
            }
        }

        /// <summary>
        /// Static, and it needs only the link. A CommandFailedException is swallowed, but other
        /// exceptions reach the caller.
        /// </summary>
        private static void SendStart(IStandardCommunication comm, StartCommand command)
        {
            if (!comm.Connected)
                return;
            lock (LockObject)
            {
                Parameters par = new Parameters();
                par.Write<ushort>(command);
                try
                {
                    LibraHardware.SendCommand(comm, Command.TEOAEStartStop, ref par);
                }
                catch (CommandFailedException)
                {
                    // Ignore. Event will take care of the rest.
                    return;
                }
            }
        }
        private void SendSetEarside(IStandardCommunication comm)
        {
            if (comm == null || !comm.Connected)
                return;
            lock (LockObject)
            {
                Parameters par = new Parameters();
                // Right is sent as 2, and every other Ear value is sent as 1.
                par.Write<short>(EarSide == Ear.Right ? 2 : 1);//1=left,2=right
                try
                {
                    LibraHardware.SendCommand(comm, Command.SetTestEar, ref par);
                }
                catch (CommandFailedException)
                {
                    // Ignore. Event will take care of the rest.
                    return;
                }
            }
        }

        private void SendSetNoiseLimit(IStandardCommunication comm)
        {
            if (!comm.Connected)
                return;
            lock (LockObject)
            {
                Parameters par = new Parameters();
                par.Write<short>(10 * MaxNoiseLevel); // maximum noise during measurement in microbar.
                LibraHardware.SendCommand(comm, Command.TEOAESetRMSNoiseLimit, ref par);
            }
        }

        private void SendSetProbeCheck(IStandardCommunication comm, bool on)
        {
            if (!comm.Connected)
                return;
            lock (LockObject)
            {
                Parameters par = new Parameters();
                // Sends 1 to switch the probe check on and 0 to switch it off. Any exception is
                // swallowed.
                par.Write<ushort>(on ? 1 : 0);
                try
                {
                    LibraHardware.SendCommand(((LibraHardware)hardware).Communication, Command.SetProbeToneOnOff, ref par);
                }
                catch (Exception)
                {
                    // Ignore. Event will take care of the rest.
                    return;
                }
            }
        }

        /// <summary>
        /// Sends the pressure as a signed word. Any exception from the send is swallowed.
        /// </summary>
        public void AdjustPressure(int pressure)
        {
            if (!((LibraHardware)hardware).Communication.Connected)
                return;
            lock (LockObject)
            {
                Parameters par = new Parameters();
                par.Write<short>(pressure);
                try
                {
                    LibraHardware.SendCommand(((LibraHardware)hardware).Communication, Command.TEOAESetPressure, ref par);
                }
                catch (Exception)
                {
                    // Ignore. Event will take care of the rest.
                    return;
                }
            }
        }

        /// <summary>
        /// Sends the command with an empty parameter set, and any exception is swallowed.
        /// </summary>
        public void StopStimulusStabilityCheck()
        {
            if (!((LibraHardware)hardware).Communication.Connected)
                return;
            lock (LockObject)
            {
                try
                {
                    Parameters par = new Parameters();
                    LibraHardware.SendCommand(((LibraHardware)hardware).Communication, Command.TEOAEStopStimulusStabilityCheck, ref par);
                }
                catch (Exception)
                {
                    // Ignore. Event will take care of the rest.
                    return;
                }
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Parses only while a subscriber exists and Running is true. Otherwise the parameters are
        /// left unread. Fields are read in the fixed order the device sends them, so a skipped or
        /// extra read would shift every later value.
        /// </summary>
        private void Event_TEOAERunningStatus(ushort command, Parameters parameters, Stream data, int dataLength)
        {
            lock (LockObject)
            {
                // The event should be ignored if measurement is not Active.
                if (onTEDataReady != null && Running)
                {
                    // Integer division happens before the assignment, so a raw 257 becomes 25 and
                    // not 25.7.
                    eventReadyData.noiselevel = parameters.ReadInt16() / 10;
                    int overload = parameters.ReadInt16();
                    eventReadyData.overload = overload != 0;
                    eventReadyData.waverepro = parameters.ReadInt16();
                    eventReadyData.fmp = parameters.ReadInt16();
                    eventReadyData.time = 1.0 * parameters.ReadInt16();
                    eventReadyData.accepted = parameters.ReadInt16();
                    eventReadyData.rejected = parameters.ReadInt16();
                    eventReadyData.peakPressure = parameters.ReadInt16();
                    eventReadyData.stabilityPCT = parameters.ReadInt16();
                    // The raw value is scaled by 0.5e-4, so 200 becomes 0.01.
                    eventReadyData.stabilityStart = 0.5 * 1e-4 * parameters.ReadInt16();
                    // Multiplying by 1.0 first keeps the fraction, so 853 becomes 85.3.
                    eventReadyData.stimLevel = (1.0 * parameters.ReadInt16() / 10);
                    Int16 totalOAE = parameters.ReadInt16();
                    // The NoData sentinel becomes NaN, so "no value" is not shown as a level. Any
                    // other value is in tenths, so 125 becomes 12.5.
                    eventReadyData.totalOAEResponse = (totalOAE == NoData) ? double.NaN : 0.1 * totalOAE;
                    eventReadyData.ABMean = 0.1 * (parameters.ReadInt16());
                    eventReadyData.okSweepPCT = parameters.ReadInt16();
                    eventReadyData.ABDiff = 0.1 * (parameters.ReadInt16()); // End of event data.

                    AddEvent(ThreadEventType.TeDataReady);
                }
            }
        }

        private void Event_TEOAEEndStatus(ushort command, Parameters parameters, Stream data, int dataLength)
        {

            // Within 2000 ms of the public Start, end reports are dropped when more than 12 bands
            // are configured. When started through the protected Start, starttime is not
            // refreshed.
            if ((DateTime.Now - starttime).TotalMilliseconds < 2000)
            {
                if (bandSettings.Count > 12)
                {
                    return;
                }
            }

            // Parsed and queued even when nobody is subscribed or the test is not Running, unlike
            // running-status data.
            lock (LockObject)
            {
                eventEndResult.passresult = (HardwarePassStatus)parameters.ReadUInt16();
                eventEndResult.stimFFTCorr = parameters.ReadInt16();
                eventEndResult.stimStability = parameters.ReadInt16();
                eventEndResult.stimType = parameters.ReadInt16();
                eventEndResult.stimAvgLevel = parameters.ReadInt16();
                eventEndResult.acceptedSweeps = parameters.ReadInt16();
                eventEndResult.rejectedSweeps = parameters.ReadInt16();
                eventEndResult.reproducability = parameters.ReadInt16();
                Int16 totalOAE = parameters.ReadInt16();
                eventEndResult.totalOAEResponse = (totalOAE == NoData) ? double.NaN : 0.1 * totalOAE;
                eventEndResult.ABMean = 0.1 * parameters.ReadInt16();
                eventEndResult.ABDiff = 0.1 * parameters.ReadInt16();
                eventEndResult.fmp = parameters.ReadInt16();            // End of data

                AddEvent(ThreadEventType.TeEndTest);
            }
        }

        /// <summary>
        /// Only the first and fourth words (speaker and microphone) and the two serial numbers are
        /// kept. The other reads keep the position in the parameters aligned.
        /// </summary>
        private void Event_ProbeShoulderBoxStatus(ushort command, Parameters parameters, Stream data, int dataLength)
        {
            lock (LockObject)
            {
                Int16 speaker = parameters.ReadInt16();
                parameters.ReadInt16();
                parameters.ReadInt16();
                Int16 micro = parameters.ReadInt16();
                parameters.ReadInt16();
                parameters.ReadInt16();
                parameters.ReadUInt16();
                probeserial = parameters.ReadUInt32();
                shoulderboxserial = parameters.ReadUInt32();
                // pressure differens
                parameters.ReadInt16();

                // Both status codes are single bits, so the worker maps them directly onto
                // ProbeStatus values. This report is queued even if nothing changed.
                if (speaker != 1 || micro != 1) // not in cavity
                    eventProbeStatus = 0x4000;       // big error.
                else
                    eventProbeStatus = 0x0008;

                AddEvent(ThreadEventType.TeProbeStatus);
            }
        }

        private void Event_TEOAEProbeStatus(ushort command, Parameters parameters, Stream data, int dataLength)
        {
            lock (LockObject)
            {
                // The Int16 is sign-extended into an int. An event is queued only when the value
                // differs from the stored one, so repeated reports of the same status are
                // suppressed.
                int newEventProbeStatus = parameters.ReadInt16();
                if (newEventProbeStatus != eventProbeStatus)
                {
                    eventProbeStatus = newEventProbeStatus;
                    AddEvent(ThreadEventType.TeProbeStatus);
                }
            }
        }

        /// <summary>
        /// Parses only when a subscriber exists. The header gives the array sizes, and the Stream
        /// carries a fixed layout of 1408 slots (2304 bytes): 128 Int16 spike samples, 256 signed
        /// bytes each for the A and B buffers, then 256 Int16 values each for moving spike, OAE and
        /// noise.
        /// </summary>
        private void Event_TEOAEBulkData(ushort command, Parameters parameters, Stream data, int dataLength)
        {
            lock (LockObject)
            {
                if (onTEBulkData != null)
                {
                    eventBulkData.lsbLength = parameters.ReadInt16();
                    eventBulkData.msbLength = parameters.ReadInt16();
                    eventBulkData.samplingRate = parameters.ReadInt16();
                    eventBulkData.spikeSampCount = parameters.ReadInt16();
                    eventBulkData.T0ABbufStart = parameters.ReadInt16();
                    eventBulkData.abBufSampRate = parameters.ReadInt16();
                    eventBulkData.abBufSampCount = parameters.ReadInt16();
                    parameters.ReadInt16();         // unknown
                    eventBulkData.fFTsizeSpike = parameters.ReadInt16();
                    eventBulkData.fFTsizeSignalNoise = parameters.ReadInt16();
                    eventBulkData.iD = parameters.ReadInt16();
                    eventBulkData.version = parameters.ReadInt16();
                    // The arrays are sized from the header. Spike samples past 128 and A/B samples
                    // past 256 are never filled, because the stream has only that many slots.
                    eventBulkData.spikeTime = new double[eventBulkData.spikeSampCount];
                    eventBulkData.aBuffer = new double[eventBulkData.abBufSampCount];
                    eventBulkData.bBuffer = new double[eventBulkData.abBufSampCount];
                    eventBulkData.movingSpike = new double[FftDataSize];
                    eventBulkData.noiseList = new double[FftDataSize];
                    eventBulkData.oaeList = new double[FftDataSize];
                    {
                        int iOAE = 0, iNoise = 0, iMS = 0, iA = 0, iB = 0;
                        // The reader is not disposed, so the caller's Stream stays open.
                        BinaryReader reader = new BinaryReader(data);
                        try
                        {
                            for (int i = 0; ; i++)
                            {
                                if (i < 128)
                                {
                                    // Slots past the declared count are still read and discarded,
                                    // so the following sections stay aligned.
                                    if (i < eventBulkData.spikeSampCount)
                                        eventBulkData.spikeTime[i] = 0.001 * reader.ReadInt16();
                                    else
                                        reader.ReadInt16();
                                }
                                else if (i < 128 + 256)
                                {
                                    if (iA < eventBulkData.abBufSampCount)
                                    {
                                        // Each signed byte step is 0.016, so -100 becomes -1.6.
                                        eventBulkData.aBuffer[iA++] = 0.016 * reader.ReadSByte();
                                    }
                                    else
                                        reader.ReadSByte();
                                }
                                else if (i < 128 + 2 * 256)
                                {
                                    if (iB < eventBulkData.abBufSampCount)
                                    {
                                        eventBulkData.bBuffer[iB++] = 0.016 * reader.ReadSByte();
                                    }
                                    else
                                        reader.ReadSByte();
                                }
                                else if (i < 128 + 3 * 256) // movingSpike
                                {
                                    eventBulkData.movingSpike[iMS++] = 0.1 * reader.ReadInt16();
                                }
                                else if (i < 128 + 4 * 256) // OAE list
                                {
                                    eventBulkData.oaeList[iOAE++] = 0.1 * reader.ReadInt16();
                                }
                                else if (i < 128 + 5 * 256) // noise list
                                {
                                    eventBulkData.noiseList[iNoise++] = 0.1 * reader.ReadInt16();
                                }
                                else
                                {
                                    // Stops after slot 1407 (128 + 5 × 256 − 1). Any bytes after
                                    // that are left in the stream.
                                    break;
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    AddEvent(ThreadEventType.TeBulkData);
                }

            }
        }

        private uint probeserial;
        private uint shoulderboxserial;


        /// <summary>
        /// Fetches fresh serial numbers, stores them in the same fields the shoulder-box report
        /// updates, and asks the device whether a cavity check is due. It returns true only when
        /// the reply word is 1. Neither command is sent under LockObject.
        /// </summary>
        public bool ShallRunCavityCheck()
        {
            Parameters par = new Parameters();

            // Get latest serial numbers
            ((LibraHardware)hardware).Communication.SendCommand((ushort)Command.GetSerialNumber, ref par);
            probeserial = par.ReadUInt32();
            shoulderboxserial = par.ReadUInt32();

            Parameters cmdpar = new Parameters();
            cmdpar.Write<ushort>((ushort)0);// dont care
            cmdpar.Write<ushort>(probeserial);
            cmdpar.Write<ushort>(shoulderboxserial);
            LibraHardware.SendCommand(((LibraHardware)hardware).Communication, Command.TeoaeProbeCheck, ref cmdpar);
            // The reply is read back from the same Parameters instance that carried the request.
            return cmdpar.Read<ushort>() == 1;
        }

        /// <summary>
        /// Parsed and queued whether or not anyone subscribes. Signal and noise are in tenths, so
        /// 57 becomes 5.7, and any non-zero pass word counts as a pass.
        /// </summary>
        private void Event_TEOAEBandStatus(ushort command, Parameters parameters, Stream data, int dataLength)
        {
            lock (LockObject)
            {
                eventBandData.band = parameters.ReadInt16();
                eventBandData.start = parameters.ReadInt16();
                eventBandData.end = parameters.ReadInt16();
                eventBandData.signal = 1.0 * parameters.ReadInt16() / 10;
                eventBandData.noise = 1.0 * parameters.ReadInt16() / 10;
                eventBandData.sumconfidence = parameters.ReadInt16();
                int pass = parameters.ReadInt16();
                eventBandData.pass = pass != 0;
                AddEvent(ThreadEventType.TeBandData);
            }
        }


        /// <summary>
        /// Tends to stop test from stopping by itself!
        /// </summary>
        public void DisableTimer()
        {
            // Unlike the Send* helpers, this takes no lock, does not check Connected and lets a
            // command failure reach the caller.
            Parameters par = new Parameters();
            LibraHardware.SendCommand(((LibraHardware)hardware).Communication, Command.TEOAEDisableTimeout, ref par);
        }

        public void Disconnect()
        {
        }
        #endregion
    }
}
