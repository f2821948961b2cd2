/*
 * Tests the simulated device's measurements and several calculation and stream helpers from the
 * device library. Simulation builds and connects a separate simulated device on each call. RunDp
 * drives one DP measurement to its end, collecting end statuses through MeasurementTests.Record
 * and counting UpdateTime callbacks. The DP fact runs three measurements in parallel, then reuses
 * one to check the statuses reported by stop and restart. The other facts check TEOAE end
 * conditions, the probe monitor, and interpolation, a windowed stream and the frequency table
 * against values worked out by hand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Auxiliary;
using ZALNERO.Common.GeneralHardware.OAE;
using ZALNERO.Common.GeneralHardware.TEOAE;
using ZALNERO.Common.MathTools;
using ZALNERO.Libra.Common.LibraHardware;
using ZALNERO.Libra.Common.LibraHardware.Calibration;
using static Tests.Timeouts;

namespace Tests.Device
{
    /// <summary>The simulated Libra, and the computations the device library offers.</summary>
    public class SimulationTests
    {
        /// <summary>
        /// Each call returns its own connected simulated device, so measurements made from separate
        /// calls can run at once without sharing hardware; the fact fails here if Connect(-1)
        /// returns false.
        /// </summary>
        private static IGeneralHardware Simulation()
        {
            IGeneralHardware hardware = LibraHardwareCreator.CreateSimulatedHardware();
            Assert.True(hardware.Connect(-1));
            return hardware;
        }

        /// <summary>Runs a simulated DP test to its end; returns the end statuses and the number of spectra.</summary>
        private static Tuple<List<int>, int> RunDp(IDpMeasurement dp)
        {
            var statuses = new List<int>();
            var ended = new ManualResetEvent(false);
            // Record fills statuses with the measurement's end statuses and sets ended, which the
            // wait below depends on.
            MeasurementTests.Record(dp, ended, statuses);
            int spectra = 0;
            // Every UpdateTime callback counts as one spectrum; the caller requires more than five
            // per run.
            dp.UpdateTime += time => spectra++;
            dp.Start();
            Assert.True(ended.WaitOne(15000), "timed out");
            // The pause lets late callbacks arrive, so the caller's exact-list assertions would
            // also catch an extra end status.
            Thread.Sleep(100);
            return Tuple.Create(statuses, spectra);
        }

        [Fact]
        public async Task SimulatedDpTestsReplayTheRecordedSpectraToPassReferOrAbort()
        {
            // Each measurement comes from its own Simulation call, which lets the three run in
            // parallel below.
            IDpGramMeasurement pass = Simulation().CreateMeasurement<IDpGramMeasurement>();
            IDpGramMeasurement refer = Simulation().CreateMeasurement<IDpGramMeasurement>();
            IDpIoMeasurement io = Simulation().CreateMeasurement<IDpIoMeasurement>();
            foreach (IDpGramMeasurement dp in new[] { pass, refer })
            {
                dp.L1 = 65;
                dp.L1L2Relation = 10;
                dp.F2F1Ratio = 1.22;
                dp.StopCondition = StopCondition.FirstTestPoint;
                dp.AddMeasurePoint(new DPGramPoint { F2 = 2000, FrequencyGuid = "2k", SignalNoiseRelation = 6, Mandatory = true });
            }
            // Only pass and io set SimulationPass; refer instead gets MaxTestTime = 1 and is
            // expected to end as Refer.
            pass.SimulationPass = true;
            refer.MaxTestTime = 1;
            io.SimulationPass = true;
            io.F2 = 2000;
            io.F2F1Ratio = 1.22;
            io.L1L2Relation = 10;
            io.AddMeasurePoint(new DPIoPoint { L1 = 65, LevelGuid = "65", SignalNoiseRelation = 6 });

            // Task.WhenAll keeps input order, so runs[0], runs[1] and runs[2] belong to pass,
            // refer and io.
            var runs = await Task.WhenAll(new[] { pass, refer, (IDpMeasurement)io }.Select(dp => Task.Run(() => RunDp(dp))));

            Assert.Equal(new[] { (int)TestStatusType.Pass }, runs[0].Item1);
            Assert.Equal(new[] { (int)TestStatusType.Refer }, runs[1].Item1);
            Assert.Equal(new[] { (int)TestStatusType.Pass }, runs[2].Item1);
            Assert.All(runs, run => Assert.True(run.Item2 > 5));

            // A fresh list and event record only the end statuses of the stop and restart runs
            // that follow.
            var aborted = new List<int>();
            var ended = new ManualResetEvent(false);
            MeasurementTests.Record(pass, ended, aborted);
            var sweeping = new ManualResetEvent(false);
            pass.UpdateTime += time => sweeping.Set();
            pass.Start();
            // The simulation's worker marks the test running when it begins, so it is stopped once it sweeps.
            Wait(sweeping);
            pass.Stop();
            Wait(ended);
            // The pause lets a second end status arrive before the exact single-item assertion.
            Thread.Sleep(500);
            Assert.Equal(new[] { (int)TestStatusType.UserAborted }, aborted);

            // Started again right after Stop, while the stopped run's worker still sleeps in its loop, it runs anew.
            sweeping.Reset();
            pass.Start();
            Wait(sweeping);
            pass.Stop();
            // This Start comes straight after Stop, and SimulationPass makes the new run end as
            // Pass.
            pass.Start();
            // Expected statuses: the two stopped runs give UserAborted each, then the restarted
            // run gives Pass, for three in total.
            Until(() => aborted.Count == 3);
            Assert.Equal(new[] { (int)TestStatusType.UserAborted, (int)TestStatusType.UserAborted, (int)TestStatusType.Pass }, aborted);
        }

        [Fact]
        public void SimulatedTeoaeEndsAfterItsDurationOrOnStop()
        {
            IGeneralHardware hardware = Simulation();
            ITEOAEMeasurement teoae = hardware.CreateMeasurement<ITEOAEMeasurement>();
            var results = new List<EndTestData>();
            // An AutoResetEvent re-arms after each wait, so the same event marks the end of both
            // runs.
            var ended = new AutoResetEvent(false);
            int running = 0, bands = 0;
            teoae.onTEDataReady += data => running++;
            teoae.onTEBandData += data => bands++;
            teoae.onTEEndTest += data =>
            {
                results.Add(data);
                ended.Set();
            };
            teoae.AddbandCriteria(new TEBandSettings { bandNumber = 1, SNR = 1 });
            teoae.NoOfBandsToPass = 1;
            // With one band criterion and one band needed to pass, a duration of 30 ends with 30
            // accepted sweeps and three data and three band callbacks.
            teoae.TestDuration = 30;
            teoae.Activate();
            teoae.Start();
            Wait(ended);
            Assert.Equal(HardwarePassStatus.Pass, results[0].passresult);
            Assert.Equal(30, results[0].acceptedSweeps);
            Assert.Equal(3, running);
            Assert.Equal(3, bands);
            // After the test ends, the hardware no longer reports a running measurement.
            Assert.Null(hardware.RunningMeasurement);

            // A long duration means only Stop ends this run, and a stopped test reports Refer.
            teoae.TestDuration = 30000;
            teoae.Start();
            teoae.Stop();
            Wait(ended);
            Assert.Equal(HardwarePassStatus.Refer, results[1].passresult);
        }

        [Fact]
        public void SimulatedProbeStatusMonitorReportsAConnectedProbe()
        {
            IProbeStatusMonitor monitor = Simulation().GetInterface<IProbeStatusMonitor>();
            var statuses = new List<ProbeStatus>();
            var ok = new ManualResetEvent(false);
            monitor.ProbeStatusEvent += status =>
            {
                // The lock guards the list, because the handler may run on another thread while
                // the test reads it.
                lock (statuses)
                    statuses.Add(status);
                if (status == ProbeStatus.ProbeOk)
                    ok.Set();
            };
            monitor.Start();
            Wait(ok);
            monitor.Stop();
            Assert.False(monitor.IsRunning);
            lock (statuses)
                Assert.Contains(ProbeStatus.ProbeConnected, statuses);
        }

        [Fact]
        public void SplineAndLinearResamplingFollowTheTable()
        {
            var spline = new Spline();
            // The points lie on y = 2x + 1, giving y = 1, 3, 5, 7, 9.
            double[] x = { 0, 1, 2, 3, 4 }, y = x.Select(v => 2 * v + 1).ToArray();
            double[] y2 = spline.spline_STARTZERO(x, y, 1e31, 1e31, new double[5]);
            // The spline reproduces the straight line: at x = 1.5, 2 × 1.5 + 1 = 4.
            Assert.Equal(4, spline.splint_STARTZERO(x, y, y2, 5, 1.5), 9);
            // Points outside the table take its end values (−1 gives 1 and 5 gives 9), and 2.5
            // gives 2 × 2.5 + 1 = 6.
            Assert.Equal(new[] { 1, 6, 9.0 }, spline.ReduceArray(x, y, new[] { -1, 2.5, 5 }));
            // 150 lies halfway between 100 and 200, so the result is halfway between 1 and 3.
            Assert.Equal(2, spline.Inrterpolate(new double[] { 100, 200 }, new double[] { 1, 3 }, 150));
        }

        [Fact]
        public void InterpolationIsLinearOrPolynomialByOrder()
        {
            // The x values are unsorted, and y = x² gives 9, 0, 4, 1.
            double[] x = { 3, 0, 2, 1 }, y = x.Select(v => v * v).ToArray();
            // Order 1 joins (1,1) and (2,4), so 1.5 gives 2.5; order 2 fits the parabola exactly,
            // so it gives 1.5² = 2.25.
            Assert.Equal(2.5, new Interpolation(x, y, 1)[1.5], 9);
            Assert.Equal(2.25, new Interpolation(x, y, 2)[1.5], 9);
            var filled = new Interpolation(2, 1);
            filled.AddValue(1, 2);
            filled.AddValue(0, 0);
            // Values added out of order still define the line through (0,0) and (1,2), and
            // extrapolating to 3 gives 6.
            Assert.Equal(6, filled[3], 9);
        }

        [Fact]
        public void PartialStreamReadsOnlyItsWindow()
        {
            var bytes = Enumerable.Range(0, 100).Select(i => (byte)i).ToArray();
            // The stream type is looked up by its full name in the assembly that holds
            // LibraHardwareCreator and is built through reflection.
            Type type = typeof(LibraHardwareCreator).Assembly.GetType("ZALNERO.Common.IoTools.PartialStream");
            // The window starts at byte 10 of the source and is 20 bytes long, so it covers bytes
            // 10 to 29.
            var window = (System.IO.Stream)Activator.CreateInstance(type, new System.IO.MemoryStream(bytes), 10L, 20L);
            window.Seek(5, System.IO.SeekOrigin.Begin);
            var buffer = new byte[30];
            // Reading from window position 5 starts at source byte 15, and the request for 30
            // bytes is cut to the 20 − 5 = 15 bytes left; the position then stands at the window's
            // end, 20.
            Assert.Equal(15, window.Read(buffer, 0, 30));
            Assert.Equal(15, buffer[0]);
            Assert.Equal(20, window.Position);
            Assert.Equal(20, window.Length);
        }

        [Fact]
        public void OctaveFrequenciesClimbIn24StepsAnOctave()
        {
            List<int> frequencies = OctaveFrequencies.Frequencies;
            Assert.Equal(63, frequencies.First());
            Assert.Equal(20000, frequencies.Last());
            // Exactly 24 entries separate 1000 from 2000, and every later entry must be larger
            // than the one before it.
            Assert.Equal(24, frequencies.IndexOf(2000) - frequencies.IndexOf(1000));
            Assert.True(frequencies.Zip(frequencies.Skip(1), (a, b) => a < b).All(ascending => ascending));
        }
    }
}
