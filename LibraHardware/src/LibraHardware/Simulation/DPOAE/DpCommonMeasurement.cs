/*
 * Simulates a DPOAE test without hardware. The constructor loads stored spectra from a resource,
 * and Start runs backgroundWorker_DoWork on a BackgroundWorker. The worker sweeps each
 * ExecutionPoint that a subclass added, replaying spectra through MakeDpDataEvent to raise
 * UpdateTime and DataReady, until a stop condition, the time limit or Stop sets HasRun. Per-point
 * lists share the index of ExecutionPoints and are rebuilt on each run. SimulationPass decides
 * whether DPs rise above the noise and get marked found, and the result (Pass, Refer or
 * UserAborted) goes out through EndTest; pause, continue and stop act only through flags the
 * worker polls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.OAE;
using ZALNERO.Common.StandardCommunication;
using ZALNERO.Libra.Common.LibraHardware.Oae;
using ZALNERO.Libra.Common.LibraHardware.Properties;
using MathNet.Numerics;

namespace ZALNERO.Libra.Common.LibraHardware.Simulation.DPOAE
{
    /// <summary>
    /// Subclasses must fill ExecutionPoints through AddMeasurePoint before Start, because the
    /// worker sizes its per-point lists from that list when a run begins.
    /// </summary>
    internal abstract class DpCommonMeasurement : MeasurementBase, IDpGramMeasurement, IDpIoMeasurement
    {
        /// <summary>
        /// Not readonly, because Start swaps in a new worker when the previous run is still busy.
        /// </summary>
        private BackgroundWorker backgroundWorker = new BackgroundWorker();
        /// <summary>
        /// Starts signalled so the first Start never blocks; Start resets it and
        /// InvokeEndMeasurement sets it again.
        /// </summary>
        private readonly ManualResetEvent workerEnded = new ManualResetEvent(true);
        /// <summary>
        /// Frequency of each of the 2048 bins, sent as the x axis of every DataReady.
        /// </summary>
        private readonly double[] frequencyArray = new double[2048];
        /// <summary>
        /// Null until Start stores it, so hardware commands sent from property setters before that
        /// return early.
        /// </summary>
        private IStandardCommunication standardCommunication;
        private int rejectionLevel;
        private bool rejectionLevelOff;
        /// <summary>
        /// Reset at the start of each run; totalTestTime is counted in whole seconds from it.
        /// </summary>
        private DateTime teststart = DateTime.Now;
        private readonly Random rand = new Random();

        public bool SimulationPass { get; set; }
        public bool DisableMicrophoneCompensation { get; set; }
        public bool AutoStart { get; set; }
        public bool ForcedStart { get; set; }

        /// <summary>
        /// Decodes a result bit mask: for example 0x49 gives DpFound plus FailedCriteria
        /// Reliability and DistortionLimit. Every instance in this class is built from 0, so only
        /// DpFound ever changes, when MakeDpDataEvent sets it.
        /// </summary>
        private class TestPointResult
        {
            public bool DpFound { get; set; } //0x00001
            public bool ResidualNoise { get; }
            public bool PointTimeout { get; }
            public DPCriteria FailedCriteria { get; }

            public TestPointResult(Int32 resultFromHw)
            {
                DpFound = (resultFromHw & 0x00001) == 0x00001;
                ResidualNoise = (resultFromHw & 0x00002) == 0x00002;
                PointTimeout = (resultFromHw & 0x00004) == 0x00004;
                var distortionlimit = (resultFromHw & 0x00008) == 0x00008;
                var minlevel = (resultFromHw & 0x00010) == 0x00010;
                var stability = (resultFromHw & 0x00020) == 0x00020;
                var reliability = (resultFromHw & 0x00040) == 0x00040;

                // Only the four criterion bits go into FailedCriteria; the residual-noise and
                // timeout bits have their own properties.
                FailedCriteria = DPCriteria.None;
                if (reliability) FailedCriteria |= DPCriteria.Reliability;
                if (distortionlimit) FailedCriteria |= DPCriteria.DistortionLimit;
                if (minlevel) FailedCriteria |= DPCriteria.MinimumLevel;
                if (stability) FailedCriteria |= DPCriteria.Stability;
            }
        }

        public bool EnablePassRefer { get; set; }

        private List<TestPointResult> dpFoundResults = new List<TestPointResult>();
        /// <summary>
        /// One 2048-value spectrum per resource line, loaded once in the constructor and only read
        /// afterwards.
        /// </summary>
        private readonly List<double[]> rawData = new List<double[]>();
        /// <summary>
        /// These per-run lists hold one entry per ExecutionPoint, at the same index: next raw
        /// spectrum, last DP level (starting at -100), result, time spent on the point and sweep
        /// count.
        /// </summary>
        private readonly List<int> rawdataindex = new List<int>();
        private readonly List<int> dpList = new List<int>();
        private readonly List<int> sweepcounter = new List<int>();
        private readonly List<TestPointResult> resultList = new List<TestPointResult>();
        private readonly List<TimeSpan> timeList = new List<TimeSpan>();

        public bool AutomaticGainControl { get; set; }

        /// <summary>
        /// Gets/Sets the F2 frequency.
        /// </summary>
        public int F2 { protected get; set; }

        /// <summary>
        /// Gets/Sets the F2/F1 ratio.
        /// </summary>
        public double F2F1Ratio { protected get; set; }

        public bool HasRun { get; private set; }

        /// <summary>
        /// Occurs when a measuring sweep is ready to view.
        /// </summary>
        public event DataReadyDelegate DataReady;

        /// <summary>
        /// Occurs when a new measuring sweep begins.
        /// </summary>
        public event BeginLevelAdjustmentDelegate BeginLevelAdjustment;

        /// <summary>
        /// Occurs when the level adjustment has ended.
        /// </summary>
        public event EndLevelAdjustmentDelegate EndLevelAdjustment;

        /// <summary>
        /// Occurs when the measurement has started.
        /// </summary>
        public event BeginMeasurementDelegate BeginMeasurement;

        /// <summary>
        /// Occurs when the measurement has ended.
        /// </summary>
        public event EndMeasurementDelegate EndMeasurement;

        /// <summary>
        /// Occurs when the OAE probe status is changed.
        /// </summary>
        public event ProbeStatusChangedDelegate ProbeStatusChanged = c => { };

        /// <summary>
        /// Occurs when the signal exceeds the maximum level during generation.
        /// </summary>
        public event LevelExceededDelegate LevelExceeded;

        /// <summary>
        /// Occurs when the elapsed time has changed.
        /// </summary>
        public event UpdateTimeDelegate UpdateTime;

        /// <summary>
        /// Occurs when the background noise level has changed.
        /// </summary>
        public event NoiseLevelDelegate NoiseLevelChanged;

        /// <summary>
        /// Occurs when the test is ended for some reason.
        /// </summary>
        public event OnEndTestDelegate EndTest;

        public bool IsManualMode { get; set; }

        /// <summary>
        /// Gets/Sets current level in the primary channel.
        /// </summary>
        public int L1 { private get; set; }

        public virtual void AddMeasurePoint(DPGramPoint newPoint)
        {
        }

        /// <summary>
        /// Gets/sets the difference between df1 and df2.
        /// </summary>
        public int L1L2Relation { private get; set; }

        /// <summary>
        /// Each set is sent to the hardware at once through SetRejectionLevel, if a connection
        /// exists.
        /// </summary>
        public int RejectionLevel
        {
            private get { return rejectionLevel; }
            set
            {
                rejectionLevel = value;
                SetRejectionLevel();
            }
        }
        /// <summary>
        /// Gets/sets the minimum levelsetting for primary channel.
        /// </summary>
        public int MinimumLevel { protected get; set; }

        public virtual void AddMeasurePoint(DPIoPoint newPoint)
        {
        }

        /// <summary>
        /// Gets/Sets the maximimum time a test point is allowed to take.
        /// </summary>
        public int MaxTestPointTime { protected get; set; }

        /// <summary>
        /// Gets/Sets the maximum total testing time.
        /// </summary>
        public int MaxTestTime { private get; set; }

        /// <summary>
        /// Gets/Sets the minimum number of test points needed to pass.
        /// </summary>
        public int MinNumberOfPassedTestPoints { protected get; set; }

        /// <summary>
        /// Gets/sets the target pressure in Pa.
        /// </summary>
        public double TargetPressure { get; set; }

        public bool RejectionLevelOff
        {
            private get { return rejectionLevelOff; }
            set
            {
                rejectionLevelOff = value;
                SetRejectionLevel();
            }
        }

        public float ReliabilityToHardware { get; set; }

        public bool RunDescending { private get; set; }

        public bool RunInLoops { private get; set; }

        /// <summary>
        /// Gets/Sets the StabilityStop criteria
        /// </summary>
        public StabilityStopCriteria StabilityStopCriteria { protected get; set; }

        /// <summary>
        /// Gets/Sets the stop condition.
        /// </summary>
        public StopCondition StopCondition { protected get; set; }

        /// <summary>
        /// Gets/Sets the amount of stability needed before starting the level adjust sequence.
        /// </summary>
        public int Tolerance { protected get; set; }

        public bool UsePeakPressure { get; set; }

        /// <summary>
        /// Gets/sets if the dual view setting is used.
        /// </summary>
        public bool UseSimpleView { get; set; }
        public bool UseDualView { get; set; }

        /// <summary>
        /// Reports every feature name as supported.
        /// </summary>
        public override bool GetFeatureSupported(string name)
        {
            return true;
        }

        protected List<ExecutionPoint> ExecutionPoints { get; }

        protected DpCommonMeasurement(IHardware hardware)
            : base(hardware)
        {
            ExecutionPoints = new List<ExecutionPoint>();
            SaveRawDataToFile = false;
            backgroundWorker.DoWork += backgroundWorker_DoWork;

            // Bin x lies at x * BinWidth, so bin 10 is at about 53.83.
            for (int x = 0; x < 2048; x++)
            {
                frequencyArray[x] = x * BinWidth;
            }

            rawData.Clear();
            // Each comma ends one value, which is stored as a tenth of its Int16 value: "-123,"
            // gives -12.3. Text after the last comma is dropped, and bins past the last value stay
            // 0. More than 2048 values in a line, or two commas in a row, make the constructor
            // throw.
            var reader = new StringReader(Resources.RawSimData);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                var spectrum = new double[2048];
                string digits = "";
                int idx = 0;
                foreach (char ch in line)
                {
                    if (ch == ',')
                    {
                        spectrum[idx++] = 0.1 * Convert.ToInt16(digits);
                        digits = "";
                    }
                    else
                    {
                        digits += ch;
                    }
                }
                rawData.Add(spectrum);
            }
        }

        public bool SaveRawDataToFile { get; set; }

        private void InvokeDataReady(double[] x, double[] y, double avgNoise, double dpFrequency, double dpLevel, double level1, double level2, double f1, double f2, bool dpFound, bool resNoise, bool stableSignal, bool timeElapsed, int snRelation, string frequencyGuid, int rejectCount, int acceptCount, bool calibrating, double presentNoise, bool rejected, double simpleViewProgressIndicator, DPCriteria failedCriteria, int pressure, double reliability)
        {
            // Inserts 0 as the argument between pressure and reliability.
            DataReady?.Invoke(x, y, avgNoise, dpFrequency, dpLevel, level1, level2, f1, f2, dpFound, resNoise, stableSignal, timeElapsed, snRelation, frequencyGuid, rejectCount, acceptCount, calibrating, presentNoise, rejected, simpleViewProgressIndicator, failedCriteria, pressure, 0, reliability);
        }
        private TestStatusType currentStatus = TestStatusType.NA;

        private void InvokeEndMeasurement(TestStatusType status, int probeCorrelation)
        {
            currentStatus = status;
            // The run's worker is done with the test's state, so a Start waiting for it goes on.
            workerEnded.Set();
            EndTest?.Invoke((int)status, probeCorrelation, false);
        }

        private void InvokeUpdateTime(int elapsedtime)
        {
            UpdateTime?.Invoke(elapsedtime);
        }

        /// <summary>
        /// Builds one simulated sweep for the point at index: it writes the primary levels and, in
        /// pass mode, a DP into the cloned spectrum. It then measures the noise, marks the DP found
        /// once the signal-to-noise limit holds, and raises UpdateTime and DataReady.
        /// </summary>
        private void MakeDpDataEvent(double[] data, ExecutionPoint point, int index)
        {
            // The sweep count goes out as the accept count.
            sweepcounter[index]++;
            // With a uniform draw u in [0,1), erf(u/√2)*50+50 runs from 50 (u=0) up to about 84.1.
            var reliability = SpecialFunctions.Erf(rand.NextDouble() / Math.Sqrt(2)) * 50 + 50;
            totalTestTime = (int)(DateTime.Now - teststart).TotalSeconds;
           
            // L1 of 0 means the levels come from each point, as in DP-IO; otherwise the fixed L1
            // is used for every point.
            bool adjustLevel = L1 == 0;
            if (point == null || point.DpBin==0)
            {
                throw new NullReferenceException("DPOAE - Test point not set from HW.");
            }
            int level1 = 0, level2 = 0;
            if (!adjustLevel)
            {
                // With L1 65 and L1L2Relation 10, the F1 bin gets 65 and the F2 bin gets 55.
                data[point.F2Bin] = L1 - L1L2Relation;
                level2 = L1 - L1L2Relation;
                data[point.F1Bin] = L1;
                level1 = L1;

            }
            else
            {
                data[point.F2Bin] = ExecutionPoints[index].L1 - L1L2Relation; //GENERAL
                level2 = ExecutionPoints[index].L1 - L1L2Relation; //GENERAL
                data[point.F1Bin] = ExecutionPoints[index].L1; //GENERAL
                level1 = ExecutionPoints[index].L1; //GENERAL
            }

            // Without SimulationPass the spectrum's own DP bin is kept, and GetNoise may have
            // rewritten it.
            if (SimulationPass)
            {
                // -100 is the seed the worker gives a point that has not been swept yet, so its
                // first DP is set 10 below the noise.
                if (dpList[index] == -100)
                {
                    data[point.DpBin] = GetNoise(ref data, point.DpBin, adjustLevel) - 10;
                }
                else
                {
                    data[point.DpBin] = GetDp(dpList[index], index);
                }
            }

            var noise = GetNoise(ref data, point.DpBin, adjustLevel);
            // Truncated toward zero: a DP of 12.6 over noise 4 gives 8.
            var snrel = (int)(data[point.DpBin] - noise);

            if (snrel > point.SignalNoiseRelation)
            {
                // timeList holds the time this point had taken as of its previous sweep, so a DP
                // counts only after more than 2 s on the point.
                if (timeList[index].TotalSeconds > 2)
                {
                    if (!SimulationPass)
                    {
                        // Pushes the DP back under the limit: 12.6 with noise 4 and snrel 8
                        // becomes 3.6.
                        data[point.DpBin] -= (snrel + 1);
                    }
                    else
                    {
                        resultList[index].DpFound = true;
                    }
                }
            }

            // The stored level seeds GetDp on the next sweep of this point.
            dpList[index] = (int)data[point.DpBin];
            // With snrel 3 and a limit of 6 this gives 50; it is negative when the DP lies under
            // the noise.
            var progressIndicator = Math.Min(100f, 100f * snrel / point.SignalNoiseRelation);

            InvokeUpdateTime(totalTestTime);
            InvokeDataReady(frequencyArray, data, noise, point.DpBin * point.BinWidth, dpList[index], level1, level2, point.F1Bin * point.BinWidth, point.F2Bin * point.BinWidth,
                            resultList[index].DpFound, resultList[index].ResidualNoise, false, resultList[index].PointTimeout, snrel, point.Guid, 0, sweepcounter[index],
                            false, noise, false, progressIndicator, resultList[index].FailedCriteria, 0, reliability);
        }

        /// <summary>
        /// Draws a fresh DP: 5 to 14 with a fixed L1, and 10 to 14 when levels come from the
        /// points. A point level of 50 or less gives (L1 - 50) plus 0 to 4, so level 40 gives -10
        /// to -6.
        /// </summary>
        private int GetDp(int index)
        {
            int returnValue = 5 + (int)(10 * rand.NextDouble());
            if (L1 == 0)
            {
                returnValue = 10 + (int)(5 * rand.NextDouble());

                if (ExecutionPoints[index].L1 <= 50)
                {
                    returnValue = (ExecutionPoints[index].L1 - 50) + (int)(5 * rand.NextDouble());
                }
            }
            return returnValue;
        }

        private int GetDp(double val, int index)
        {
            // Values under -90 (such as the -100 seed) are replaced by a fresh draw.
            if (val < -90)
            {
                return GetDp(index);
            }
            // The factor lies in [0.75, 1.25), so 12 with a factor of 1.1 becomes 13.2, which
            // Convert.ToInt16 rounds to 13.
            double factor = 1.0 + (rand.NextDouble() - 0.5) / (2);
            return Convert.ToInt16(val * factor);
        }

        /// <summary>
        /// Gets noise
        /// </summary>
        /// <param name="data">Data to measure on</param>
        /// <param name="bin">Bin index for DP value</param>
        /// <param name="adjustLevel">Indicates whether to write to data</param>
        /// <returns>Noise level</returns>
        private int GetNoise(ref double[] data, int bin, bool adjustLevel)
        {
            // The noise is the mean of ten neighbour bins, bin-1 to bin-5 and bin+6 to bin+10, so
            // bin must be at least 5 and bin+10 inside the array.
            double noise = 0;
            for (int x = 1; x <= 10; x++)
            {
                // Random scale in [0.6, 1.8), applied to each neighbour only while levels come
                // from the points.
                var fluctuation = 1.2 * (0.5 + rand.NextDouble());
                if (adjustLevel)
                {
                    if (x <= 5)
                    { data[bin - x] *= fluctuation; }
                    else
                    {
                        data[bin + x] *= fluctuation;
                    }

                }
                // averaging
                var neighbour = x <= 5 ? data[bin - x] : data[bin + x];

                // Running mean: after x=10 it equals the plain average, so ten neighbours of 10
                // give 10.
                noise = (neighbour + noise * (x - 1)) / x;
                // Without SimulationPass in that mode, the DP bin is set just under the noise, so
                // no DP is found.
                if ((x == 10) && (!SimulationPass) && (adjustLevel))
                {
                    data[bin] = fluctuation * (noise - 2);
                }
            }
            // Truncated toward zero, so -12.7 returns -12.
            return (int)noise;
        }

        #region Background.DoWork
        /// <summary>
        /// Runs one whole test on the worker thread: it sweeps each unfinished point in turn until
        /// the point is found, times out, or the run ends. It then picks the final status and
        /// reports it through InvokeEndMeasurement.
        /// </summary>
        private void backgroundWorker_DoWork(object sender, EventArgs e)
        {
            currentStatus = TestStatusType.OK;
            running = true;

            // execpoints and ExecutionPoints are the same list object, so both names see the
            // reversal.
            var execpoints = ExecutionPoints;
            // Reverse works in place on ExecutionPoints itself, so the stored order is flipped
            // only when it differs from the order that RunDescending asks for.
            if (RunDescending != reversed)
            {
                execpoints.Reverse();
                reversed = RunDescending;
            }

            teststart = DateTime.Now;
            // Holds the noise measured after the last point's sweeps; IsNoiseAboveMin checks this
            // value, and it is 0 until the first point is done.
            int noise = 0;
            bool adjustLevel = L1 == 0;

            // Rebuilt so each list has exactly one entry per ExecutionPoint, at the matching
            // index.
            rawdataindex.Clear();
            dpList.Clear();
            resultList.Clear();
            timeList.Clear();
            sweepcounter.Clear();

            foreach (var point in ExecutionPoints)
            {
                rawdataindex.Add(0);
                dpList.Add(-100);
                resultList.Add(new TestPointResult(0));
                timeList.Add(TimeSpan.FromSeconds(0));
                sweepcounter.Add(0);
            }

            // Each pass of this loop visits every point once; it ends when HasRun is set or a pass
            // finds every point already done.
            while (!HasRun)
            {
                // Counts the points not yet found at the start of their turn in this pass.
                int numPoints = execpoints.Count;



                for (int index = 0; index < execpoints.Count; index++)
                {
                    // For a DP-gram with StopCondition FirstTestPoint and no minimum count,
                    // reaching the second point with every mandatory point found ends the run
                    // before that point is swept.
                    if (ExecutionPoints[0].PointType == ExecutionPoint.Type.DPGram && index == 1
                        && (StopCondition == StopCondition.FirstTestPoint)
                        && MinNumberOfPassedTestPoints == 0
                        && IsMandatoryPointsCompleted(execpoints, resultList))
                    {
                        HasRun = true;
                    }

                    var bailout = false;
                    if (resultList[index].DpFound)
                    {
                        numPoints--;
                    }
                    else
                    {
                        var starttime = DateTime.Now;
                        while (!HasRun && !bailout)
                        {
                            // A paused run holds here, before its next sweep, until it continues or stops.
                            while (paused && !HasRun)
                                Thread.Sleep(300);
                            // A point found on its last sweep pauses 800 ms, then hands over to
                            // the next point.
                            if (resultList[index].DpFound)
                            {
                                Thread.Sleep(SweepPauseTime);
                                break;
                            }
                            // Near the end of the data the position steps back 5: with 100
                            // spectra, position 99 becomes 94, so sweeps then cycle through 94 to
                            // 98.
                            if (rawdataindex[index] >= rawData.Count - 1)
                            {
                                rawdataindex[index] = rawdataindex[index] - 5;
                            }

                            // Cloned so MakeDpDataEvent and GetNoise write to a copy and the
                            // stored spectra stay unchanged.
                            MakeDpDataEvent((double[])rawData[rawdataindex[index]++].Clone(), ExecutionPoints[index], index);

                            Thread.Sleep(200);

                            // These stop conditions are checked only when the points are DP-gram
                            // points.
                            if (ExecutionPoints[0].PointType == ExecutionPoint.Type.DPGram)
                            {
                                if (StopCondition == StopCondition.Signal_To_Noise_Relation
                                    && IsNoiseAboveMin(execpoints, resultList, noise)
                                    && IsMandatoryPointsCompleted(execpoints, resultList))

                                {
                                    // The run stops only when at least one DP is found and no
                                    // fewer than MinNumberOfPassedTestPoints.
                                    if (MinNumberOfPassedTestPoints <= resultList.Count(x => x.DpFound))
                                    {
                                        if (resultList.Count(x => x.DpFound) != 0)
                                        {
                                            HasRun = true;
                                        }
                                    }
                                }
                                if ((StopCondition == StopCondition.FirstTestPoint) && IsMandatoryPointsCompleted(execpoints,resultList))
                                {
                                    if (MinNumberOfPassedTestPoints <= resultList.Count(x => x.DpFound))
                                    {
                                        if (resultList.Count(x => x.DpFound) != 0)
                                        {
                                            HasRun = true;
                                        }
                                    }
                                }
                                // This condition stops the run as soon as the noise criterion
                                // holds, whether or not any DP was found.
                                if (StopCondition == StopCondition.AllTestPoints_Passed_Or_TimeOut
                                    && IsNoiseAboveMin(execpoints, resultList, noise))
                                {
                                    HasRun = true;
                                }
                            }

                            var totalTime = DateTime.Now - starttime;
                            timeList[index] = totalTime;

                            // With RunInLoops, a point gets 2.6 s per pass, then the worker pauses
                            // 800 ms and moves on to the next point.
                            if (totalTime > TimeSpan.FromSeconds(SweepTestTime) && RunInLoops)
                            {
                                Thread.Sleep(SweepPauseTime);
                                bailout = true;
                            }

                            // A MaxTestTime of 0 or less means no total limit; otherwise exceeding
                            // it ends the whole run.
                            if ((totalTestTime > MaxTestTime) && (MaxTestTime > 0))
                            {
                                bailout = true;
                                HasRun = true;
                            }
                        }
                        // Reads one more spectrum at this point's DP bin to get the noise used by
                        // the stop and result checks.
                        var data = (double[])rawData[rawdataindex[index]++].Clone();
                        var chancenter = ExecutionPoints[index].DpBin;
                        noise = GetNoise(ref data, chancenter, adjustLevel);
                    }
                }


                // numPoints reaches 0 only when every point was already found at the start of its
                // turn in this pass.
                if (numPoints == 0)
                    break;
                // A pause between passes adds 300 ms here; the sweeps wait for it above.
                if (paused)
                    Thread.Sleep(300);
                else
                    if (numPoints == 0)
                    break;
            }

            running = false;
            paused = false;

            // Pass needs the mandatory points and at least one DP, and no fewer DPs than
            // MinNumberOfPassedTestPoints. Otherwise the result is Refer. After Stop, EndTest
            // reports UserAborted.
            if (!stopped && IsNoiseAboveMin(execpoints, resultList, noise) && IsMandatoryPointsCompleted(execpoints, resultList))
            {
                // With no minimum count set and the noise criterion met, one found DP is enough to
                // pass.
                if (MinNumberOfPassedTestPoints <= 0) //Force pass will give 95%
                {
                    if (resultList.Count(x => x.DpFound) != 0)
                    {
                        InvokeEndMeasurement(TestStatusType.Pass, 95);
                        return;
                    }
                }
            }

            // This check leaves out the noise criterion, so mandatory points and enough DPs pass
            // by themselves.
            if (IsMandatoryPointsCompleted(execpoints, resultList) && !stopped)
            {
                if (resultList.Count(x => x.DpFound) >= Math.Max(1, MinNumberOfPassedTestPoints))
                {
                    InvokeEndMeasurement(TestStatusType.Pass, 95);
                    return;
                }
            }

            if (IsNoiseAboveMin(execpoints, resultList, noise) && IsMandatoryPointsCompleted(execpoints, resultList) && !stopped)
            {
                if (resultList.Count(x => x.DpFound) >= Math.Max(1, MinNumberOfPassedTestPoints))
                {
                    InvokeEndMeasurement(TestStatusType.Pass, 95);
                    return;
                }
            }

            if (!stopped)
            {
                InvokeEndMeasurement(TestStatusType.Refer, 95);
                return;
            }
            InvokeEndMeasurement(TestStatusType.UserAborted, 95);
        }
        #endregion

        /// <summary>
        /// Used only for DP Gram as it needs to reach the noise criteria for all the test points.
        /// </summary>
        /// <param name="referenceList"></param>
        /// <param name="resultList"></param>
        /// <param name="noise"></param>
        /// <returns></returns>
        private bool IsNoiseAboveMin(List<ExecutionPoint> referenceList, List<TestPointResult> resultList, int noise)
        {
            // Fails when a point's MinimumResidualNoise is above the measured noise and the point
            // has no residual-noise flag; since every flag here stays false, a point minimum of -5
            // with noise -8 fails. An empty list gives true, and resultList must be at least as
            // long as referenceList.
            for (int i = 0; i < referenceList.Count; i++)
            {
                if (referenceList[i].MinimumResidualNoise > noise && !resultList[i].ResidualNoise)
                {
                    return false;
                }
            }

            return true;
        }

        private bool IsMandatoryPointsCompleted(List<ExecutionPoint> referenceList, List<TestPointResult> resultList)
        {
            // True when every mandatory point has its DP found, and also when no point is
            // mandatory or the list is empty.
            for (int i = 0; i < referenceList.Count; i++)
            {
                if (referenceList[i].Mandatory && !resultList[i].DpFound)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Clears all current measurepoints.
        /// </summary>
        public void ClearMeasurement()
        {

        }

        public bool DisableCompensation { get; set; }

        /// <summary>
        /// Type: Screening - Go to next frequency - OAE Measurement
        /// Used to be command 45 in X2, Command 55 in ETP and command 46 in DPGram
        /// </summary>
        public void GotoNextMeasurepoint()
        {
            // Without a connected link the call does nothing.
            if (standardCommunication == null || !standardCommunication.Connected)
            {
                return;
            }

            Parameters param = new Parameters();
            // The command carries a single Int16 parameter of 0.
            param.Write((Int16)0);
            LibraHardware.SendCommand(standardCommunication, ZALNERO.Libra.Common.LibraHardware.Command.GotoNextMeasurementPoint, ref param);
        }

        public void ResetLevelExceeded()
        { }

        /// <summary>
        /// Disengages the timer
        /// </summary>
        public void DisengageTimer()
        {

            if (standardCommunication == null || !standardCommunication.Connected)
            {
                return;
            }
            Parameters param = new Parameters();
            param.Write((Int16)0);
            LibraHardware.SendCommand(standardCommunication, ZALNERO.Libra.Common.LibraHardware.Command.SetTotalTestTime, ref param);
            // A MaxTestTime of 0 turns off the worker's total-time check; when no link is
            // connected the method returns first, and the limit stays.
            MaxTestTime = 0;
        }

        /// <summary>
        /// Continues a paused measurement.
        /// </summary>
        public void ContinueMeasurement()
        {
            // The worker polls this flag every 300 ms before each sweep.
            paused = false;
        }

        public void DeleteMeasurePoints()
        { }

        /// <summary>
        /// Pauses a running measurement.
        /// </summary>
        public void PauseMeasurement()
        {
            paused = true;
        }

        private void SetRejectionLevel()
        {
            // Before Start stores a connection, setting RejectionLevel or RejectionLevelOff only
            // changes the field.
            if (standardCommunication == null || !standardCommunication.Connected)
            {
                return;
            }
            Parameters param = new Parameters();
            // Off is sent as 127 in place of the level.
            param.Write((Int16)(RejectionLevelOff ? 127 : RejectionLevel));
            Trace.WriteLine("Setting rejectionlevel:" + (RejectionLevelOff ? 127 : RejectionLevel));
            LibraHardware.SendCommand(standardCommunication, Command.SetRejectionLevel, ref param);
        }

        protected override void Stop(IStandardCommunication comm)
        {
            base.Stop(comm);
            // HasRun ends the sweep loops, and stopped makes the final status UserAborted.
            HasRun = true;
            running = false;
            stopped = true;
        }

        private bool stopped, paused, reversed;

        /// <summary>
        /// RunWorkerAsync throws InvalidOperationException while a previous run is still busy.
        /// A run that was stopped or has ended is waited for, and the new run gets a worker of
        /// its own. HasRun must be cleared first or the worker loop would not run.
        /// </summary>
        protected override void Start(IStandardCommunication comm, bool commandLogMode)
        {
            if (HasRun && backgroundWorker.IsBusy)
            {
                workerEnded.WaitOne();
                backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += backgroundWorker_DoWork;
            }
            workerEnded.Reset();
            HasRun = false;
            // Stored so that later rejection-level and timer commands reach the hardware.
            standardCommunication = comm;
            stopped = false;
            backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Used only for DP Gram
        /// </summary>
        public void SkipPoint()
        { }

        /// <summary>
        /// Used for the bin indices in the subclasses and the bin frequencies in this class.
        /// </summary>
        protected const double BinWidth = 5.383299827575684;
        private int totalTestTime;
        /// <summary>
        /// Seconds a point is swept per pass when RunInLoops is set.
        /// </summary>
        private const double SweepTestTime = 2.6;
        private const double MinTestTime = 2d;
        /// <summary>
        /// Milliseconds the worker waits after a point is found or its per-pass time runs out.
        /// </summary>
        private const int SweepPauseTime = 800;
    }
}
