using System.IO;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.OAE;
using ZALNERO.Common.StandardCommunication;

namespace ZALNERO.Libra.Common.LibraHardware.Oae
{
    /// <summary>
    /// Class <c>DPIOMeasurement</c>
    /// Inherits from <c>Measurementbase</c>
    /// Class implements DPIO measurement for the CDpLan and CDpLan2 hardware.  
    /// </summary>
    internal class DpIoMeasurement : DpCommonMeasurement
    {
        public DpIoMeasurement(IHardware hardware)
            : base(hardware)
        {
        }

        /// <summary>
        /// Points are keyed by L1 for the spectrum and test-point lookups. MinimumLevel comes from
        /// the measurement, not the point, and no per-point F2F1Ratio is set. MaxTestPointTime and
        /// ReliabilityToHardware are copied at add time.
        /// </summary>
        public override void AddMeasurePoint(DPIoPoint point)
        {
            ExecutionPoint executionPoint = new ExecutionPoint
            {
                Guid = point.LevelGuid,
                L1 = point.L1,
                Mandatory = point.Mandatory,
                MinimumResidualNoise = point.ResidualNoise,
                MaximumTestPointTime = MaxTestPointTime,
                MinimumLevel = MinimumLevel,
                ReliabilityToHardware = ReliabilityToHardware,
                SignalNoiseRelation = point.SignalNoiseRelation,
                Stability = point.Stability,
                TestSequence = ExecutionPoints.Count > 0 ? ExecutionPoint.Sequence.AddPoint : ExecutionPoint.Sequence.NewSequence,
                PointType = ExecutionPoint.Type.DPIO,
            };

            ExecutionPoints.Add(executionPoint);
        }

        /// <summary>
        /// The start event.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="parameters"></param>
        /// <param name="data"></param>
        /// <param name="dataLength"></param>
        private void DpioStartEvent(ushort command, Parameters parameters, Stream data, int dataLength)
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
        private static void DpioResultsEvent(ushort command, Parameters parameters, Stream data, int dataLength)
        {
        }

        /// <summary>
        /// The done event.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="parameters"></param>
        /// <param name="data"></param>
        /// <param name="dataLength"></param>
        private void DpioDoneEvent(ushort command, Parameters parameters, Stream data, int dataLength)
        {
            // statusCode is read first, then probe status, both 16-bit.
            parameters.ResetPosition();
            int statusCode = parameters.ReadInt16();
            int probeStatus = parameters.ReadInt16();

            // Running state is cleared and receivers are removed before EndTest is raised.
            running = false;
            HasRun = true;

            if (standardCommunication != null)
            {
                UnsubscribeEvents(standardCommunication);
            }

            InvokeEndMeasurement((TestStatusType)statusCode, probeStatus);
        }

        /// <summary>
        /// Sets the test point.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="parameters"></param>
        /// <param name="data"></param>
        /// <param name="dataLength"></param>
        private void SetDpioTestPointEvent(ushort command, Parameters parameters, Stream data, int dataLength)
        {
            // Five 16-bit fields in this order. The first is the L1 used to find the point.
            parameters.ResetPosition();
            int level = parameters.ReadInt16();
            int dpBin = parameters.ReadInt16();
            int f1Bin = parameters.ReadInt16();
            int f2Bin = parameters.ReadInt16();
            int binWidth = parameters.ReadInt16();

            ExecutionPoint executionPoint = ExecutionPoints.Find(p => p.L1 == level);

            // A level not in the list is ignored and leaves every point unchanged.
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

        #region Abstract members from DPCommonMeasurement
        /// <summary>
        /// The unique DLL specific Id.
        /// </summary>
        public override int MeasurementId => 196610;

        /// <summary>
        /// The interface belonging to the derived class.
        /// </summary>
        public override System.Type GetInterfaceType => typeof(IDpIoMeasurement);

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

            LibraHardware.SetEventReceiver(comm, Events.DPIOStart, DpioStartEvent);
            LibraHardware.SetEventReceiver(comm, Events.DPIOResults, DpioResultsEvent);
            LibraHardware.SetEventReceiver(comm, Events.DPIODone, DpioDoneEvent);
            LibraHardware.SetEventReceiver(comm, Events.SetDPIOTestPoint, SetDpioTestPointEvent);
            LibraHardware.SetEventReceiver(comm, Events.CompressedDPIOSpectrum, CompressedDpSpectrumEvent);

            // All test points are sent before the test command, and the point count is written as
            // a byte. The list should therefore stay within MaximumMeasurementPoints (31).
            foreach (ExecutionPoint execPoint in ExecutionPoints)
            {

                Parameters dpParameters = execPoint.GetParameters();
                LibraHardware.SendCommand(comm, Command.SetDPIOTestPoint, ref dpParameters);
            }

            Parameters parametersSetDpIo = new Parameters();
            // In command log mode no forced-start command is sent.
            if (!commandLogMode)
            {
                parametersSetDpIo.Write((ushort)(ForcedStart ? 1 : 0));
                LibraHardware.SendCommand(comm, Command.SetForcedStart, ref parametersSetDpIo);
            }

            // The same Parameters object is reused. Unlike the DP-gram command, this one starts
            // with F2 instead of L1, and the order must match the hardware's SetDPIOTest layout.
            parametersSetDpIo.Clear();
            parametersSetDpIo.Write((short)F2); //10 Hz
            parametersSetDpIo.Write((RejectionLevelOff) ? (sbyte)127 : (sbyte)RejectionLevel); //dB SPL (applicable when "unlimited" == false; OaeParam_RejUnlimited)
            parametersSetDpIo.Write((sbyte)L1L2Relation); //dB
            // The cast truncates, so a product just under a whole number loses one.
            parametersSetDpIo.Write((byte)(F2F1Ratio * 100)); //1/20th octave         
            parametersSetDpIo.Write((byte)Tolerance); //1/1000 unit unit
            parametersSetDpIo.Write((ushort)MaxTestTime); //\sa OmnOAEParam_TotalTestTime
            parametersSetDpIo.Write((byte)ExecutionPoints.Count); //NumberOfTestPoints
            parametersSetDpIo.Write((byte)MinNumberOfPassedTestPoints); //MinNumberOfPassedTestPoints
            parametersSetDpIo.Write((byte)(UseSimpleView ? 1 : 0)); //UseSimpleView
            parametersSetDpIo.Write((byte)(UseDualView ? 1 : 0)); //UseDualView
            parametersSetDpIo.Write((byte)(RunInLoops ? 1 : 0)); //RunInLoops
            parametersSetDpIo.Write((byte)(RunDescending ? 1 : 0)); //RunDescending
            parametersSetDpIo.Write((byte)AgcMode.On); //No longer in use, should always be 1/On. Used to trigger when calibration should be made.
            parametersSetDpIo.Write((byte)(UsePeakPressure ? 1 : 0)); //UsePeakPressure
            parametersSetDpIo.Write((byte)StopCondition);
            parametersSetDpIo.Write((byte)(EnablePassRefer ? 1 : 0)); //UsePassRefer
            parametersSetDpIo.Write((short)32700);  // Wavefile path length in units of samples (1/22050 s), 
                                                    // 32700 = automatic detection of suitable path length (to acheive F2/F1 = 1,22), 
                                                    // 65535 = 2.97 sec (2.97 sec * 22050 sps = 65520) <- see wavefile len e.g. using "Matlab: wavread(hwWaveFilePath, 'size')"

            parametersSetDpIo.Write((short)StartMode.Manual); // Should be 1 for automatic, 2 for manual.
            parametersSetDpIo.Write((byte)0); // Stability criteria, not used in Libra
            parametersSetDpIo.Write((byte)(DisableMicrophoneCompensation ? 1 : 0));

            LibraHardware.SendCommand(comm, Command.SetDPIOTest, ref parametersSetDpIo);
        }

        /// <summary>
        /// Removes the event receivers of the measurement.
        /// </summary>
        /// <param name="comm"></param>
        protected override void UnsubscribeEvents(IStandardCommunication comm)
        {
            base.UnsubscribeEvents(comm);
            LibraHardware.RemoveEventReceiver(comm, Events.DPIOStart);
            LibraHardware.RemoveEventReceiver(comm, Events.DPIOResults);
            LibraHardware.RemoveEventReceiver(comm, Events.DPIODone);
            LibraHardware.RemoveEventReceiver(comm, Events.SetDPIOTestPoint);
            LibraHardware.RemoveEventReceiver(comm, Events.CompressedDPIOSpectrum);
        }
        #endregion

    }
}
