using System.IO;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.OAE;
using ZALNERO.Common.StandardCommunication;

namespace ZALNERO.Libra.Common.LibraHardware.Oae
{
    /// <summary>
    /// Class <c>DPGramMeasurement</c>
    /// Inherits from <c>Measurementbase</c>
    /// Class implements DPGram measurement for the CDpLan and CDpLan2 hardware.
    /// </summary>
    internal class DpGramMeasurement : DpCommonMeasurement
    {
        #region Constructors
        internal DpGramMeasurement(IHardware hardware)
            : base(hardware)
        {
        }
        #endregion

        #region Hardware interface implementation
        /// <summary>
        /// Points are keyed by F2 for the spectrum and test-point lookups. MaxTestPointTime,
        /// ReliabilityToHardware and F2F1Ratio are copied when the point is added, so changing them
        /// later does not affect points already in the list. Points must be added before Start,
        /// which sends the whole list.
        /// </summary>
        public override void AddMeasurePoint(DPGramPoint point)
        {
            ExecutionPoint executionPoint = new ExecutionPoint
            {
                Guid = point.FrequencyGuid,
                F2 = point.F2,
                Mandatory = point.Mandatory,
                MinimumResidualNoise = point.ResidualNoise,
                MaximumTestPointTime = MaxTestPointTime,
                MinimumLevel = point.MinimumLevel,
                ReliabilityToHardware = ReliabilityToHardware,
                F2F1Ratio = F2F1Ratio,
                SignalNoiseRelation = point.SignalNoiseRelation,
                Stability = point.Stability,
                TestSequence = ExecutionPoints.Count > 0 ? ExecutionPoint.Sequence.AddPoint : ExecutionPoint.Sequence.NewSequence,
                PointType = ExecutionPoint.Type.DPGram,
            };

            ExecutionPoints.Add(executionPoint);
        }
        #endregion

        #region Diagnostic functions, event handlers
        /// <summary>
        /// The start event.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="parameters"></param>
        /// <param name="data"></param>
        /// <param name="dataLength"></param>
        private void DpGramStartEvent(ushort command, Parameters parameters, Stream data, int dataLength)
        {
            InvokeBeginMeasurement();
        }

        /// <summary>
        /// Deprecated.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="parameters"></param>
        /// <param name="data"></param>
        /// <param name="dataLength"></param>
        private static void DpGramResultsEvent(ushort command, Parameters parameters, Stream data, int dataLength)
        {
        }

        /// <summary>
        /// The done event.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="parameters"></param>
        /// <param name="data"></param>
        /// <param name="dataLength"></param>
        private void DpGramDoneEvent(ushort command, Parameters parameters, Stream data, int dataLength)
        {
            // statusCode is read first, then probeCorrelation, both 16-bit.
            parameters.ResetPosition();
            int statusCode = parameters.ReadInt16();
            int probeCorrelation = parameters.ReadInt16();

            // Running state is cleared and receivers are removed before EndTest is raised.
            running = false;
            HasRun = true;

            // Stays null until Start has run.
            if (standardCommunication != null)
            {
                UnsubscribeEvents(standardCommunication);
            }

            InvokeEndMeasurement((TestStatusType)statusCode, probeCorrelation);
        }

        /// <summary>
        /// Sets the test point.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="parameters"></param>
        /// <param name="data"></param>
        /// <param name="dataLength"></param>
        private void SetDpGramTestPointEvent(ushort command, Parameters parameters, Stream data, int dataLength)
        {
            // Five 16-bit fields in this order. The first is the F2 used to find the point.
            parameters.ResetPosition();
            int testFrequency = parameters.ReadInt16();
            int dpBin = parameters.ReadInt16();
            int f1Bin = parameters.ReadInt16();
            int f2Bin = parameters.ReadInt16();
            int binWidth = parameters.ReadInt16();

            ExecutionPoint executionPoint = ExecutionPoints.Find(p => p.F2 == testFrequency);

            // A frequency not in the list is ignored and leaves every point unchanged.
            if (executionPoint == null)
            {
                return;
            }

            executionPoint.DpBin = dpBin;
            executionPoint.F1Bin = f1Bin;
            executionPoint.F2Bin = f2Bin;
            // Bin width arrives in thousandths of Hz, e.g. 5383 becomes 5.383 Hz.
            executionPoint.BinWidth = binWidth / 1000f;
        }
        #endregion

        #region Implmented members of abstract class DPCommonMeasurement
        /// <summary>
        /// The unique Id for the current measurement interface
        /// </summary>
        public override int MeasurementId => 196609;

        /// <summary>
        /// The interface type of the derived class.
        /// </summary>
        public override System.Type GetInterfaceType => typeof(IDpGramMeasurement);

        /// <summary>
        /// Starts the measurement.
        /// </summary>
        /// <param name="comm"></param>
        /// <param name="commandLogMode"></param>
        protected override void Start(IStandardCommunication comm, bool commandLogMode)
        {
            // The base class goes first, so the common receivers and the raw data file are ready
            // before any spectrum arrives.
            base.Start(comm, commandLogMode);
            LibraHardware.SetEventReceiver(comm, Events.DPGramStart, DpGramStartEvent);
            LibraHardware.SetEventReceiver(comm, Events.DPGramResults, DpGramResultsEvent);
            LibraHardware.SetEventReceiver(comm, Events.DPGramDone, DpGramDoneEvent);
            LibraHardware.SetEventReceiver(comm, Events.SetDPGramTestPoint, SetDpGramTestPointEvent);
            LibraHardware.SetEventReceiver(comm, Events.CompressedDPGramSpectrum, CompressedDpSpectrumEvent);

            // All test points are sent before the test command, and the point count is written as
            // a byte. The list should therefore stay within MaximumMeasurementPoints (31).
            foreach (ExecutionPoint execPoint in ExecutionPoints)
            {
                Parameters dpParameters = execPoint.GetParameters();
                LibraHardware.SendCommand(comm, Command.SetDPGramTestPoint, ref dpParameters);
            }

            Parameters parametersSetDpGram = new Parameters();
            // In command log mode no forced-start command is sent.
            if (!commandLogMode)
            {
                parametersSetDpGram.Write((ushort)(ForcedStart ? 1 : 0));
                LibraHardware.SendCommand(comm, Command.SetForcedStart, ref parametersSetDpGram);
            }

            // The same Parameters object is reused. Clear drops the forced-start value before the
            // test fields are written.
            parametersSetDpGram.Clear();
            // Field order and widths from here to the send must match the hardware's SetDPGramTest
            // layout.
            parametersSetDpGram.Write((short)L1); //0.1 dB(AD)
            parametersSetDpGram.Write((RejectionLevelOff) ? (sbyte)127 : (sbyte)RejectionLevel); //dB SPL (applicable when "unlimited" == false; OaeParam_RejUnlimited)
            parametersSetDpGram.Write((sbyte)L1L2Relation); //dB
            // The cast truncates, so a product just under a whole number loses one, e.g. 121.9999
            // becomes 121.
            parametersSetDpGram.Write((byte)(F2F1Ratio*100)); //1/20th octave         
            parametersSetDpGram.Write((byte)Tolerance); //1/1000 unit
            // DisengageTimer sets this to 0 before the next Start.
            parametersSetDpGram.Write((ushort)MaxTestTime); //\sa OmnOAEParam_TotalTestTime
            parametersSetDpGram.Write((byte)ExecutionPoints.Count); //NumberOfTestPoints
            parametersSetDpGram.Write((byte)MinNumberOfPassedTestPoints); //MinNumberOfPassedTestPoints
            parametersSetDpGram.Write((byte)(UseSimpleView ? 1 : 0)); //UseSimpleView
            parametersSetDpGram.Write((byte)(UseDualView ? 1 : 0)); //UseDualView
            parametersSetDpGram.Write((byte)(RunInLoops ? 1 : 0)); //RunInLoops
            parametersSetDpGram.Write((byte)(RunDescending ? 1 : 0)); //RunDescending
            parametersSetDpGram.Write((byte)AgcMode.On); //No longer in use, should always be 1/On. Used to trigger when calibration should be made.
            parametersSetDpGram.Write((byte)(UsePeakPressure ? 1 : 0)); //UsePeakPressure
            parametersSetDpGram.Write((byte)StopCondition);
            parametersSetDpGram.Write((byte)(EnablePassRefer ? 1 : 0)); //UsePassRefer
            parametersSetDpGram.Write((short)32700);  // Wavefile path length in units of samples (1/22050 s), 
                                                      // 32700 = automatic detection of suitable path length (to acheive F2/F1 = 1,22), 
                                                      // 65535 = 2.97 sec (2.97 sec * 22050 sps = 65520) <- see wavefile len e.g. using "Matlab: wavread(hwWaveFilePath, 'size')"

            parametersSetDpGram.Write((short)StartMode.Auto); // Should be 1 for automatic, 2 for manual. Never used, always auto.
            parametersSetDpGram.Write((byte)0); // Stability criteria, not used in Libra
            parametersSetDpGram.Write((byte)(DisableMicrophoneCompensation ? 1 : 0));

            LibraHardware.SendCommand(comm, Command.SetDPGramTest, ref parametersSetDpGram);
        }

        /// <summary>
        /// Removes the event receivers of the measurement.
        /// </summary>
        /// <param name="comm"></param>
        protected override void UnsubscribeEvents(IStandardCommunication comm)
        {
            base.UnsubscribeEvents(comm);
            LibraHardware.RemoveEventReceiver(comm, Events.DPGramStart);
            LibraHardware.RemoveEventReceiver(comm, Events.DPGramResults);
            LibraHardware.RemoveEventReceiver(comm, Events.DPGramDone);
            LibraHardware.RemoveEventReceiver(comm, Events.SetDPGramTestPoint);
            LibraHardware.RemoveEventReceiver(comm, Events.CompressedDPGramSpectrum);
        }
        #endregion
    }
}
