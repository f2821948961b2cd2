using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.OAE;
using ZALNERO.Common.StandardCommunication;
using MathNet.Numerics;

namespace ZALNERO.Libra.Common.LibraHardware.Oae
{
    /// <summary>
    /// Shared base for the frequency-sweep and level-sweep measurements. It holds the settings both
    /// send to the hardware, the list of test points, and the handlers for spectrum, noise and AGC
    /// events common to both. Subclasses register their own start, done and test-point events and
    /// send their own test command.
    /// </summary>
    internal abstract class DpCommonMeasurement : MeasurementBase, IDpGramMeasurement, IDpIoMeasurement
    {
        /// <summary>
        /// Raw spectrum log. When SaveRawDataToFile is set, Start deletes any existing file here
        /// and creates a new one, so each run starts empty.
        /// </summary>
        private const string RawDataFileName = @"C:\ProgramData\Evrovex\Titan Suite\DPOAE\Simulation\RawSimData.tmp";
        protected IStandardCommunication standardCommunication;
        private int rejectionLevel;
        private bool rejectionLevelOff;
        /// <summary>
        /// Frequency axis for every spectrum. It is built once in the constructor, and the same
        /// array instance is passed with every DataReady.
        /// </summary>
        private readonly double[] frequencyArray;
        /// <summary>
        /// Only Start creates this writer, and only when SaveRawDataToFile is true. SaveData and
        /// Stop use it under the same flag, so the flag must already be set when Start runs.
        /// </summary>
        private StreamWriter streamWriter;
        private float reliability;

        public bool AutoStart { get; set; }

        public bool ForcedStart { get; set; }

        public bool EnablePassRefer { protected get; set; }

        #region Private methods

        /// <summary>
        /// Invoke the event that the noise level has changed value.
        /// </summary>
        /// <param name="level"> New noise level. </param>
        /// <param name="currentL1"></param>
        /// <param name="currentL2"></param>
        private void InvokeNoiseLevel(int level, int currentL1, int currentL2)
        {
            NoiseLevelChanged?.Invoke(level, currentL1, currentL2);
        }

        #endregion

        #region Constructors

        protected DpCommonMeasurement(IHardware hardware)
            : base(hardware)
        {
            DPSpecs dpSpecs = new DPSpecs();

            double maxBinWidth = dpSpecs.BinWidth;
            // Example: FFTlength 4096 gives 2048 bins. Bin i sits at i * BinWidth, so the last bin
            // (2047) is at about 11019.6 Hz.
            int maxBinCount = dpSpecs.FFTlength / 2;
            frequencyArray = new double[maxBinCount];

            // The list is never replaced, because the property is getter-only. Subclasses,
            // DeleteMeasurePoints and the spectrum handler all work on this one instance.
            ExecutionPoints = new List<ExecutionPoint>();
            SaveRawDataToFile = false;

            // Create a frequency array here so we get the correct bins, and the correct length of the array.
            for (int i = 0; i < maxBinCount; i++)
            {
                frequencyArray[i] = i * maxBinWidth;
            }
        }

        private bool Calibrating { get; set; }

        #endregion

        #region Interface and Hardware implementation

        public bool AutomaticGainControl { get; set; }

        public int F2 { protected get; set; }

        public double F2F1Ratio { protected get; set; }

        public bool HasRun { get; protected set; }

        public bool IsManualMode { get; set; }

        public int L1 { protected get; set; }

        public virtual void AddMeasurePoint(DPGramPoint newPoint) { }

        public int L1L2Relation { protected get; set; }

        /// <summary>
        /// Rejection level used in the DP-Gram measurement.
        /// </summary>
        public int RejectionLevel
        {
            protected get
            {
                return rejectionLevel;
            }
            set
            {
                // Assigning the current value again sends nothing. SetRejectionLevel also does
                // nothing while disconnected, but Start sends the level inside the test command
                // anyway.
                if (rejectionLevel == value)
                {
                    return;
                }
                rejectionLevel = value;
                SetRejectionLevel();
            }
        }

        public int MinimumLevel { protected get; set; }

        public virtual void AddMeasurePoint(DPIoPoint newPoint) { }

        public int MaxTestPointTime { protected get; set; }

        public int MaxTestTime { protected get; set; }

        /// <summary>
        /// Minimum number of test points to pass before aborting measure
        /// (only applicable when StopCondition = END_ON_ALL_COMPLETED), 0 for disabled 1..31
        /// </summary>
        public int MinNumberOfPassedTestPoints { protected get; set; }

        public double TargetPressure { get; set; }

        /// <summary>
        /// If true. the rejection level is turned off completely.
        /// If false, the rejection level used is set by RejectionLevel.
        /// </summary>
        public bool RejectionLevelOff
        {
            protected get
            {
                return rejectionLevelOff;
            }
            set
            {
                // Unlike RejectionLevel, every assignment sends the command, even when the value
                // is unchanged.
                rejectionLevelOff = value;
                SetRejectionLevel();
            }
        }

        public float ReliabilityToHardware
        {
            get
            {
                return reliability;
            }
            set
            {
                // The value is taken as a percentage, scaled by 100 and rounded, e.g. 99.9 becomes
                // 9990. Any value other than 98, 99, 99.9 or 99.99 leaves 0. The getter returns
                // the mapped value, not the one assigned.
                reliability = 0;
                int intValue = Convert.ToInt32(100 * value);
                if (intValue == 9800)
                {
                    reliability = Convert.ToSingle(323.7847);
                }
                if (intValue == 9900)
                {
                    reliability = Convert.ToSingle(395.6732);
                }
                if (intValue == 9990)
                {
                    reliability = Convert.ToSingle(497.3768);
                }
                if (intValue == 9999)
                {
                    reliability = Convert.ToSingle(509.8897);
                }
            }
        }

        public bool RunDescending { protected get; set; }

        public bool RunInLoops { protected get; set; }

        public StabilityStopCriteria StabilityStopCriteria { protected get; set; }

        public StopCondition StopCondition { protected get; set; }

        public int Tolerance { protected get; set; }

        public bool UsePeakPressure { protected get; set; }

        public bool UseSimpleView { protected get; set; }

        public bool UseDualView { protected get; set; }

        /// <summary>
        /// Order follows AddMeasurePoint calls. Only the first point added is marked
        /// NewSequence.
        /// </summary>
        protected List<ExecutionPoint> ExecutionPoints { get; }

        public bool SaveRawDataToFile { get; set; }

        /// <summary>
        /// The getter always returns true and the setter ignores its value.
        /// </summary>
        public bool SimulationPass
        {
            get
            {
                return true;
            }
            set
            {
                //This get/set is implemented for simulation.
            }
        }

        public bool DisableMicrophoneCompensation { get; set; }

        public override bool GetFeatureSupported(string name)
        {
            return true;
        }

        public event BeginLevelAdjustmentDelegate BeginLevelAdjustment;

        public event BeginMeasurementDelegate BeginMeasurement;

        public event DataReadyDelegate DataReady;

        public event EndLevelAdjustmentDelegate EndLevelAdjustment;

        public event EndMeasurementDelegate EndMeasurement;

        public event LevelExceededDelegate LevelExceeded;

        public event UpdateTimeDelegate UpdateTime;

        public event NoiseLevelDelegate NoiseLevelChanged;

        public event OnEndTestDelegate EndTest;

        /// <summary>
        /// Starts with an empty handler, so it is never null. The other events are null until
        /// subscribed and are raised with ?.
        /// </summary>
        public event ProbeStatusChangedDelegate ProbeStatusChanged = delegate { };

        /// <summary>
        /// Invokes the BeginMeasurement delegate and everything else subscribing to the event.
        /// </summary>
        protected void InvokeBeginMeasurement()
        {
            BeginMeasurement?.Invoke(0);
        }

        /// <summary>
        /// Parses the incomming arguments from the hardware and sends the appropriate arguments to the software.
        /// </summary>
        /// <param name="x"> </param>
        /// <param name="y"> </param>
        /// <param name="avgNoise"></param>
        /// <param name="dpFrequency"> </param>
        /// <param name="dpLevel"> </param>
        /// <param name="level1"></param>
        /// <param name="level2"></param>
        /// <param name="f1"></param>
        /// <param name="f2"></param>
        /// <param name="dpFound"></param>
        /// <param name="resNoise"></param>
        /// <param name="stableSignal"></param>
        /// <param name="timeElapsed"></param>
        /// <param name="snRelation"></param>
        /// <param name="frequencyGuid"></param>
        /// <param name="rejectCount"></param>
        /// <param name="acceptCount"></param>
        /// <param name="calibrating"></param>
        /// <param name="presentNoise"></param>
        /// <param name="rejected"></param>
        /// <param name="simpleViewProgressIndicator"></param>
        /// <param name="failedCriteria"></param>
        /// <param name="pressure"></param>
        /// <param name="reliability"></param>
        private void InvokeDataReady(
            double[] x,
            double[] y,
            double avgNoise,
            double dpFrequency,
            double dpLevel,
            double level1,
            double level2,
            double f1,
            double f2,
            bool dpFound,
            bool resNoise,
            bool stableSignal,
            bool timeElapsed,
            int snRelation,
            string frequencyGuid,
            int rejectCount,
            int acceptCount,
            bool calibrating,
            double presentNoise,
            bool rejected,
            double simpleViewProgressIndicator,
            DPCriteria failedCriteria,
            int pressure,
            double reliability)
        {
            // The argument between pressure and reliability is always 0 from this class.
            DataReady?.Invoke(
                x,
                y,
                avgNoise,
                dpFrequency,
                dpLevel,
                level1,
                level2,
                f1,
                f2,
                dpFound,
                resNoise,
                stableSignal,
                timeElapsed,
                snRelation,
                frequencyGuid,
                rejectCount,
                acceptCount,
                calibrating,
                presentNoise,
                rejected,
                simpleViewProgressIndicator,
                failedCriteria,
                pressure,
                0,
                reliability);
        }

        /// <summary>
        /// Reset delegates for when the measurement is stopped.
        /// </summary>
        /// <param name="status"></param>
        /// <param name="probeCorrelation"> </param>
        protected void InvokeEndMeasurement(TestStatusType status, int probeCorrelation)
        {
            // The third argument is always false here.
            EndTest?.Invoke((int)status, probeCorrelation, false);
        }

        /// <summary>
        /// Invokes the progress bar and timer from the hardware.
        /// </summary>
        /// <param name="timeLeft"></param>
        private void InvokeUpdateTime(int timeLeft)
        {
            UpdateTime?.Invoke(timeLeft);
        }

        /// <summary>
        /// Handles the compressed spectrum event for both measurements. Each Read advances the
        /// parameter position, so the order and width of these reads must match the hardware
        /// layout. Throws if no test point matches, or if the hardware has not yet supplied that
        /// point's bins.
        /// </summary>
        protected void CompressedDpSpectrumEvent(ushort command, Parameters parameters, Stream data, int dataLength)
        {
            parameters.ResetPosition();
            // Both reserved 16-bit fields must be consumed before the key field can be read.
            parameters.ReadInt16();             // Reserved, byte-alignment.
            parameters.ReadInt16();             // Reserved, byte-alignment.
            // Holds F2 for a DP-gram and L1 for a DP-IO measurement. The lookup below picks which
            // one applies.
            int l1F2 = parameters.ReadInt16();  // Hz
            int dpLevel = parameters.ReadInt16();  // Level: AD 1.75 (0.1 dB)
            int presNoise = parameters.ReadInt16();  // Level: AD 1.75 (0.1 dB)
            int snRelation = parameters.ReadInt16();  // Level: AD 1.75 (0.1 dB)
            int acceptCount = parameters.ReadInt16();  // Counter
            int rejectCount = parameters.ReadInt16();  // Counter
            // The next four fields are single bytes, not 16-bit values.
            int simpleViewProgressIndicator = parameters.ReadByte();   // Percent 0..99
            TestPointResult result = new TestPointResult(parameters.ReadByte());
            int level1 = parameters.ReadByte();  // Level: AD 1.75 (0.1 dB)
            int level2 = parameters.ReadByte();  // Level: AD 1.75 (0.1 dB)
            // raw/100 is treated as a z-score, and erf(z/√2)*50+50 is the normal CDF in percent.
            // Example: raw 0 gives 50, and raw 196 gives about 97.5. A negative raw value gives
            // less than 50.
            double reliability = SpecialFunctions.Erf(parameters.ReadInt16()/100f/Math.Sqrt(2))*50+50; //From IHW * 0.346 to Titan 0-100%.
            int pressure = parameters.ReadInt16();
            int currentTime = parameters.ReadInt16();

            // Find returns the first match. If two points share the same F2 (or L1), every
            // spectrum goes to the earlier one.
            ExecutionPoint executionPoint =
                (this is DpGramMeasurement)
                    ? ExecutionPoints.Find(p => p.F2 == l1F2)
                    : ExecutionPoints.Find(p => p.L1 == l1F2);

            // DpBin is filled by the test-point event. A point whose DpBin is still 0 is treated
            // as not yet set up by the hardware.
            if (executionPoint == null ||
                executionPoint.DpBin == 0)
            {
                throw new NullReferenceException("DPOAE - Test point not set from HW.");
            }

            // dataLength is in bytes and each sample is 16 bits, so there are dataLength/2
            // samples. With an odd length the last byte is ignored. Each value is in tenths of dB,
            // e.g. 253 becomes 25.3.
            double[] doubleArray = new double[dataLength/2];
            short[] shortArray = new short[dataLength/2];

            // The reader is never disposed, because disposing a BinaryReader also closes the
            // stream it reads.
            data.Seek(0, SeekOrigin.Begin);
            BinaryReader reader = new BinaryReader(data);
            for (int i = 0; i < (dataLength/2); i++)
            {
                try
                {
                    short value = reader.ReadInt16();
                    shortArray[i] = value;
                    doubleArray[i] = value/10f;
                }
                catch (System.IO.EndOfStreamException)
                {
                    // If the stream ends early, the remaining entries stay 0.
                    break;
                }
            }

            // Needs the writer that Start created; see the streamWriter field.
            if (SaveRawDataToFile)
            {
                SaveData(shortArray);
            }

            // The time update is raised before the spectrum for the same event.
            InvokeUpdateTime(currentTime);
            // DP level and noise are in tenths of dB and are divided by 10. level1 and level2 pass
            // through unscaled. The noise value is passed as both average and present noise. The
            // accept count sent is acceptCount - rejectCount. Frequencies are bin index × bin
            // width, e.g. DpBin 300 × 5.383 Hz = 1614.9 Hz.
            InvokeDataReady(
                frequencyArray,
                doubleArray,
                presNoise/10f,
                executionPoint.DpBin*executionPoint.BinWidth,
                dpLevel/10f,
                level1,
                level2,
                executionPoint.F1Bin*executionPoint.BinWidth,
                executionPoint.F2Bin*executionPoint.BinWidth,
                result.DpFound,
                result.ResidualNoise,
                false, // stableSignal, not used on TEOAE
                result.PointTimeout,
                snRelation,
                executionPoint.Guid,
                rejectCount,
                acceptCount - rejectCount,
                Calibrating,
                presNoise/10f,
                false,
                simpleViewProgressIndicator,
                result.FailedCriteria,
                pressure,
                reliability
                );
        }

        /// <summary>
        /// Start registers this receiver and UnsubscribeEvents removes it. The body does nothing.
        /// </summary>
        private static void SetDspStatusMode(ushort command, Parameters parameters, Stream data, int dataLength)
        {
            // Deprecated.
        }

        private void NoiseLevelEvent(ushort command, Parameters parameters, Stream data, int dataLength)
        {
            parameters.ResetPosition();

            // Three 16-bit fields in this fixed order.
            int levelInAbsoluteADbits = parameters.ReadInt16();  // Level: AD 1.75 (0.1 dB)
            int correspondingL1 = parameters.ReadInt16();  // Level: AD 1.75 (0.1 dB)
            int correspondingL2 = parameters.ReadInt16();  // Level: AD 1.75 (0.1 dB)

            InvokeNoiseLevel(levelInAbsoluteADbits, correspondingL1, correspondingL2);
        }

        private static void DpPressureEvent(ushort command, Parameters parameters, Stream data, int dataLength)
        {
            //We do not need to notice this event
        }

        private void DpagcDoneEvent(ushort command, Parameters parameters, Stream data, int dataLength)
        {
            // Calibrating is set true in Start and cleared here or in Stop. Its current value goes
            // out with every DataReady.
            Calibrating = false;
        }

        public void ClearMeasurement()
        {
            //This interface action is not implemented here
        }

        public void GotoNextMeasurepoint()
        {
            // Sends only while connected. Otherwise the call returns without any error.
            if (standardCommunication == null || !standardCommunication.Connected)
            {
                return;
            }
            Parameters parameters = new Parameters();
            parameters.Write((ushort)0); //Param_reserved16
            LibraHardware.SendCommand(standardCommunication, Command.GotoNextMeasurementPoint, ref parameters);
        }

        public void ResetLevelExceeded()
        {
            //This interface action is not yet implemented here
        }

        public void ShutDownMeasurement()
        {
            //This interface action is not implemented here
        }

        public void DisengageTimer()
        {
            if (standardCommunication == null || !standardCommunication.Connected)
            {
                return;
            }
            Parameters parameters = new Parameters();
            parameters.Write((ushort)0); //Param_reserved16
            // Sends a total test time of 0. Clearing MaxTestTime makes the next Start also send 0.
            LibraHardware.SendCommand(standardCommunication, Command.SetTotalTestTime, ref parameters);
            MaxTestTime = 0;
        }

        public void ContinueMeasurement()
        {
            if (standardCommunication == null || !standardCommunication.Connected)
            {
                return;
            }

            Parameters parameters = new Parameters();
            parameters.Write((ushort)0); //Param_reserved16
            // Action 2 is used for continue, and PauseMeasurement sends 1.
            parameters.Write((ushort)2); //Param_Action
            LibraHardware.SendCommand(standardCommunication, Command.SetControlMeasurement, ref parameters);
        }

        public void DeleteMeasurePoints()
        {
            // Only the local list is cleared and nothing is sent. Points reach the hardware on the
            // next Start.
            ExecutionPoints.Clear();
        }

        public void PauseMeasurement()
        {
            if (standardCommunication == null || !standardCommunication.Connected)
            {
                return;
            }
            Parameters parameters = new Parameters();
            parameters.Write((ushort)0); //Param_reserved16
            parameters.Write((ushort)1); //Param_Action
            LibraHardware.SendCommand(standardCommunication, Command.SetControlMeasurement, ref parameters);
        }

        /// <summary>
        /// Writes one record per spectrum. Every value is followed by a comma, including the last,
        /// then ";" and "\n". Example: [12, -3] is written as "12,-3,;\n".
        /// </summary>
        private void SaveData(short[] dataArr)
        {
            foreach (short value in dataArr)
            {
                streamWriter.Write(value.ToString() + ",");
            }

            streamWriter.Write(";\n");
        }

        private void SetRejectionLevel()
        {
            if (standardCommunication == null || !standardCommunication.Connected)
            {
                return;
            }
            Parameters parameters = new Parameters();
            // When the level is off, 127 is sent. Start writes the level as a signed byte, so
            // RejectionLevel has to stay within -128..127.
            parameters.Write(RejectionLevelOff ? (short)127 : (short)RejectionLevel); //dSPL, range -128..127, 0dSPL())
            // Send failures are swallowed, so setting RejectionLevel or RejectionLevelOff never
            // throws because of communication.
            try
            {
                LibraHardware.SendCommand(standardCommunication, Command.SetRejectionLevel, ref parameters);
            }
            catch (Exception)
            {
                // The communication is thread unsafe. This will nearly never be the case, since we will not adjust the level runtime without wanting that,
                // but if it happens we don't want the whole software crashing
            }
        }

        /// <summary>
        /// Removes only the receivers that the base Start registers. Overrides call this first and
        /// then remove their own.
        /// </summary>
        protected virtual void UnsubscribeEvents(IStandardCommunication comm)
        {
            LibraHardware.RemoveEventReceiver(comm, Events.DPPressure);
            LibraHardware.RemoveEventReceiver(comm, Events.DPAGCDone);
            LibraHardware.RemoveEventReceiver(comm, Events.NoiseLevel);
            LibraHardware.RemoveEventReceiver(comm, Events.DspStatusMode);
        }

        #endregion

        #region Hardware stuff

        #region Class to differentiate between test point results, find the correct reason for a failed test point.
        /// <summary>
        /// Decodes the point status byte from the hardware. Bits above 0x40 are ignored.
        /// </summary>
        private class TestPointResult
        {
            public bool DpFound { get; }

            public bool ResidualNoise { get; }

            public bool PointTimeout { get; }

            public DPCriteria FailedCriteria { get; }

            #region Bitmap from hardware, show sample below:
            /*  // Bit no. = 0:
                // Deprecated.                                       Bit value:    - 
                // Internal error in "CheckDPGramPointStatus".       Bit value:    -
                // DP successfully measured.                         Bit value:    1 
                // Residual noise acceptance criteria has been met.  Bit value:    2 
                // Point timeout.                                    Bit value:    4 
                // Signal to noise relation has been reached.        Bit value:    8 
                // The level difference has been acceptqed.          Bit value:    16
                // The frequency stability has been accepted.        Bit value:    32
                // Probe Independent level has been achived.         Bit value:    64
                // The messuring DP point is done                    Bit value:    128
            */
            #endregion

            public TestPointResult(int resultFromHw)
            {
                // The three lowest bits map straight to properties.
                DpFound = ((resultFromHw & 0x01) == 0x01);
                ResidualNoise = ((resultFromHw & 0x02) == 0x02);
                PointTimeout = ((resultFromHw & 0x04) == 0x04);

                bool signalToNoise = ((resultFromHw & 0x08) == 0x08);
                bool levelDifference = ((resultFromHw & 0x10) == 0x10);
                bool stability = ((resultFromHw & 0x20) == 0x20);
                bool t0Level = ((resultFromHw & 0x40) == 0x40);

                // Bits 0x08, 0x10, 0x20 and 0x40 each add one flag. Example: 0x48 gives
                // NotAcceptedL1L2 | NotAcceptedNoise, and a byte with none of these bits gives
                // None.
                FailedCriteria = DPCriteria.None;

                //Double check, saves some time during first test point
                if (t0Level)
                {
                    FailedCriteria |= DPCriteria.NotAcceptedL1L2;
                }

                if (signalToNoise)
                {
                    FailedCriteria |= DPCriteria.NotAcceptedNoise;
                }

                if (levelDifference)
                {
                    FailedCriteria |= DPCriteria.NotAcceptedLevelDifference;
                }

                if (stability)
                {
                    FailedCriteria |= DPCriteria.NotAcceptedStability;
                }
            }
        }
        #endregion

        protected override void Stop(IStandardCommunication comm)
        {
            base.Stop(comm);
            HasRun = true;
            Calibrating = false;
            // Closes the file, which then holds every spectrum written during the run.
            if (SaveRawDataToFile)
            {
                    streamWriter.Close();
            }
        }

        /// <summary>
        /// Subclasses call this first, then register their own events and send the test commands.
        /// standardCommunication is stored here, and until then the property setters and control
        /// methods send nothing.
        /// </summary>
        protected override void Start(IStandardCommunication comm, bool commandLogMode)
        {
            HasRun = false;
            Calibrating = true;
            standardCommunication = comm;
            LibraHardware.SetEventReceiver(comm, Events.DPPressure, DpPressureEvent);
            LibraHardware.SetEventReceiver(comm, Events.DPAGCDone, DpagcDoneEvent);
            LibraHardware.SetEventReceiver(comm, Events.NoiseLevel, NoiseLevelEvent);
            LibraHardware.SetEventReceiver(comm, Events.DspStatusMode, SetDspStatusMode);

            if (SaveRawDataToFile)
            {
                streamWriter?.Close();
                if (File.Exists(RawDataFileName))
                {
                    File.Delete(RawDataFileName);
                }
                streamWriter = new StreamWriter(RawDataFileName);
            }
        }

        /// <summary>
        /// Unlike the other control methods, this does not check the connection. It sends an empty
        /// parameter block.
        /// </summary>
        public void SkipPoint()
        {
            Parameters parameters = new Parameters();
            LibraHardware.SendCommand(standardCommunication, Command.SetSkipPoint, ref parameters);
        }
        #endregion
    }
}
