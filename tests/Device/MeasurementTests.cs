/*
 * Runs the device library's measurements and calibrations against the shared LibraDevice instance,
 * each inside DeviceCoreTests.WithLibra so the device is connected for the test and disconnected
 * afterwards. Each test creates a measurement through CreateMeasurement or gets an interface,
 * subscribes to its events before starting it, and then blocks on a ManualResetEvent or
 * AutoResetEvent that a handler sets, because the results arrive on another thread. After that it
 * checks both what the events reported and the device fields the run left behind. The expected
 * values are the answers this device gives, so a change to its answers changes these numbers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Xunit;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Auxiliary;
using ZALNERO.Common.GeneralHardware.Auxiliary.Calibration;
using ZALNERO.Common.GeneralHardware.Impedance;
using ZALNERO.Common.GeneralHardware.OAE;
using ZALNERO.Common.GeneralHardware.TEOAE;
using ZALNERO.Common.GeneralHardware.TEOAE.Calibration;
using ZALNERO.Common.UsbCommunication;
using ZALNERO.Libra.Common.LibraHardware;
using AuxSignal = ZALNERO.Common.GeneralHardware.Auxiliary.Calibration.SignalType;
using ImpedanceCalibration = ZALNERO.Common.GeneralHardware.Impedance.Calibration;
using ImpedanceSignal = ZALNERO.Common.GeneralHardware.Impedance.SignalType;
using OaeCalibration = ZALNERO.Common.GeneralHardware.OAE.Calibration;
using static Tests.Timeouts;

namespace Tests.Device
{
    /// <summary>The measurements of the device library on the stand-in Libra.</summary>
    [Collection("LibraDevice")]
    public class MeasurementTests
    {
        /// <summary>
        /// The same single device object as in DeviceCoreTests; the shared collection keeps the two
        /// classes from using it at the same time.
        /// </summary>
        private static readonly LibraDevice Device = LibraDevice.Instance;

        /// <summary>Per DataReady: the point, the DP frequency and level, L1, L2 and whether the DP was found.</summary>
        internal static List<Tuple<string, double, double, double, double, bool>> Record(IDpMeasurement dp, ManualResetEvent ended, List<int> statuses)
        {
            // Keeps only the point's guid, DP frequency, DP level, L1, L2 and dpFound out of the
            // 25 DataReady arguments. Handlers must be attached before Start, or the first points
            // are lost.
            var points = new List<Tuple<string, double, double, double, double, bool>>();
            dp.DataReady += (x, y, noise, dpFrequency, dpLevel, l1, l2, f1, f2, dpFound, resNoise, stable, timeElapsed, snr, guid,
                rejected, accepted, calibrating, presentNoise, rejectedNow, progress, criteria, pressure, unused, reliability) =>
                points.Add(Tuple.Create(guid, dpFrequency, dpLevel, l1, l2, dpFound));
            dp.EndTest += (status, correlation, value) =>
            {
                // The status is stored before the event is set, so a waiting test always finds it
                // in the list.
                statuses.Add(status);
                ended.Set();
            };
            return points;
        }

        [Fact]
        public void DpGramMeasuresEachPointAndEndsWithTheStatusThePauseAndSkipLeave()
        {
            DeviceCoreTests.WithLibra(hardware =>
            {
                // Booting the OAE group starts device program 2 and, as in the core boot test,
                // leaves the maximal click level at 2500.
                hardware.GetInterface<IBoot>().Boot(MeasurementGroup.OAE);
                Assert.Equal(2, Device.BootedProgram);
                Assert.Equal(2500, Device.MaximalClickLevel);

                var statuses = new List<int>();
                var ended = new ManualResetEvent(false);
                IDpGramMeasurement dp = hardware.CreateMeasurement<IDpGramMeasurement>();
                dp.L1 = 65;
                dp.L1L2Relation = 10;
                dp.F2F1Ratio = 1.22;
                dp.ForcedStart = true;
                // Points are measured in the order they are added; the guids come back in
                // DataReady in the same order.
                dp.AddMeasurePoint(new DPGramPoint { F2 = 2000, FrequencyGuid = "2k", SignalNoiseRelation = 6, Mandatory = true });
                dp.AddMeasurePoint(new DPGramPoint { F2 = 4000, FrequencyGuid = "4k", SignalNoiseRelation = 6, Mandatory = true });
                var points = Record(dp, ended, statuses);
                dp.Start();
                // While it runs, the hardware reports this measurement as the running one; once
                // EndTest has fired it reports none.
                Assert.Same(dp, hardware.RunningMeasurement);
                Wait(ended);

                Assert.Equal(new[] { (int)TestStatusType.Pass }, statuses);
                Assert.Equal(new[] { "2k", "4k" }, points.Select(p => p.Item1).ToArray());
                // The DP sits at 2·f1 − f2 with f1 = f2 / 1.22: for f2 = 2000 that is 2·1639.34 −
                // 2000 ≈ 1278.7 Hz, checked to within 3 Hz.
                Assert.InRange(points[0].Item2, 2 * 2000 / 1.22 - 2000 - 3, 2 * 2000 / 1.22 - 2000 + 3);
                // Every point has L2 = 65 − 10 = 55 dB, from L1 and the L1/L2 relation, and a DP
                // of 35 dB, found.
                Assert.All(points, p => Assert.Equal(Tuple.Create(35.0, 65.0, 55.0, true), Tuple.Create(p.Item3, p.Item4, p.Item5, p.Item6)));
                Assert.True(Device.ForcedStart);
                Assert.Null(hardware.RunningMeasurement);

                ended.Reset();
                points.Clear();
                dp.Start();
                // Paused, the test must not end within 200 ms; skipping a point raises the
                // device's skip counter by one.
                dp.PauseMeasurement();
                Assert.True(Device.MeasurementPaused);
                Assert.False(ended.WaitOne(200));
                int skipped = Device.SkippedPoints;
                dp.SkipPoint();
                Assert.Equal(skipped + 1, Device.SkippedPoints);
                dp.ContinueMeasurement();
                Assert.False(Device.MeasurementPaused);
                Wait(ended);
                // The skipped point ends up not found, so the second run ends with Refer instead
                // of Pass.
                Assert.Equal((int)TestStatusType.Refer, statuses.Last());
                Assert.Contains(points, p => !p.Item6);
            });
        }

        [Fact]
        public void DpIoMeasuresEachLevelAndStopAborts()
        {
            DeviceCoreTests.WithLibra(hardware =>
            {
                var statuses = new List<int>();
                var ended = new ManualResetEvent(false);
                IDpIoMeasurement dp = hardware.CreateMeasurement<IDpIoMeasurement>();
                dp.F2 = 2000;
                dp.L1L2Relation = 10;
                dp.F2F1Ratio = 1.22;
                // One point per L1, measured from the highest level down.
                foreach (int l1 in new[] { 65, 55, 45 })
                    dp.AddMeasurePoint(new DPIoPoint { L1 = l1, LevelGuid = "L" + l1, SignalNoiseRelation = 6 });
                var points = Record(dp, ended, statuses);
                dp.Start();
                Wait(ended);

                Assert.Equal((int)TestStatusType.Pass, statuses.Single());
                Assert.Equal(new[] { 65.0, 55.0, 45.0 }, points.Select(p => p.Item4).ToArray());
                // In this device's answers the DP level is 30 dB below L1 at every level.
                Assert.Equal(new[] { 35.0, 25.0, 15.0 }, points.Select(p => p.Item3).ToArray());

                ended.Reset();
                dp.Start();
                // Stop right after Start still raises EndTest, with the UserAborted status.
                dp.Stop();
                Wait(ended);
                Assert.Equal((int)TestStatusType.UserAborted, statuses.Last());
            });
        }

        [Fact]
        public void DpoaeTransducerCalibrationSetsTheOutputAndChecksTheMicrophoneGain()
        {
            DeviceCoreTests.WithLibra(hardware =>
            {
                var calibration = hardware.CreateMeasurement<OaeCalibration.ITransducerCalibration>();
                var gains = new List<double>();
                var ranges = new List<Tuple<OaeCalibration.ErrorRange, double>>();
                // The gain event comes on the device's thread, so the list is written and read
                // under the same lock.
                calibration.ProbeMichrophoneResult += gain =>
                {
                    lock (gains)
                        gains.Add(gain);
                };
                calibration.ProbeMichrophoneGainOutOfRange += (range, limit) => ranges.Add(Tuple.Create(range, limit));
                calibration.Output = OaeCalibration.OutputTransducer.ProbeCh2;
                calibration.Frequency = 1000;

                calibration.Start();
                // Starting loads level 65 and value 30; the value maps to entry 4 of channel 2's
                // DPOAE table, which reads 1000, and setting the value to 5 writes 750 there, 250
                // lower.
                Assert.Equal(65, calibration.CalibrationLevel);
                Assert.Equal(30, calibration.CalibrationValue);
                Assert.Equal((short)1000, Device.GetDpoaeCalibration(2, 4));
                calibration.CalibrationValue = 5;
                Assert.Equal((short)750, Device.GetDpoaeCalibration(2, 4));

                // The calculated gain moves with the value: 0 at value 5 and −25 at 30. Only the
                // second result falls below the norm minimum, reported with the limit −10.
                calibration.CalculateGain();
                Assert.Equal(0, calibration.Gain);
                Assert.Empty(ranges);
                calibration.CalibrationValue = 30;
                calibration.CalculateGain();
                Assert.Equal(-25, calibration.Gain);
                Assert.Equal(new[] { Tuple.Create(OaeCalibration.ErrorRange.BelowAbsolutNormMinimum, -10.0) }, ranges);
                // The device's gain event repeats each calculated gain, in whatever order the events come.
                Until(() =>
                {
                    lock (gains)
                        return gains.Count(g => g == -25) == 2;
                });
                // Stopped only after both −25 reports have arrived, so no late event fires after
                // the test.
                calibration.Stop();
            });
        }

        [Fact]
        public void TeoaeRunsItsBandsToTheEndAndAsksForTheCavityCheckOfANewProbe()
        {
            DeviceCoreTests.WithLibra(hardware =>
            {
                // Booting the TEOAE group starts device program 3.
                hardware.GetInterface<IBoot>().Boot(MeasurementGroup.TEOAE);
                Assert.Equal(3, Device.BootedProgram);
                ITEOAEMeasurement teoae = hardware.CreateMeasurement<ITEOAEMeasurement>();
                var probe = new ManualResetEvent(false);
                var ended = new ManualResetEvent(false);
                var running = new List<Tuple<int, double>>();
                var bands = new List<BandData>();
                var results = new List<EndTestData>();
                int bulk = 0;
                // Each handler stores only what is asserted later; bulk adds up the lengths of the
                // sample buffers.
                teoae.onTEProbeStatus += status => probe.Set();
                teoae.onTEDataReady += data => running.Add(Tuple.Create(data.accepted, data.stimLevel));
                teoae.onTEBandData += data => bands.Add(new BandData { band = data.band, pass = data.pass });
                teoae.onTEBulkData += data => bulk += data.aBuffer.Length;
                teoae.onTEEndTest += data =>
                {
                    results.Add(data);
                    ended.Set();
                };

                // Activate turns the probe tone on; the probe status event has to arrive before
                // the test settings are given.
                teoae.Activate();
                Assert.True(Device.ProbeTone);
                Wait(probe);
                teoae.AddbandCriteria(new TEBandSettings { bandNumber = 1, startFreq = 1000, stopFreq = 2000, SNR = 6 });
                // Band 2 needs an SNR of 20 and never passes, so with both bands required to pass
                // the result is Refer.
                teoae.AddbandCriteria(new TEBandSettings { bandNumber = 2, startFreq = 2000, stopFreq = 4000, SNR = 20 });
                teoae.PassReferEnabled = true;
                teoae.NoOfBandsToPass = 2;
                // A duration of 100 gives 100 accepted sweeps at the end; the last DataReady shows
                // the same count and the stimulus level of 80.
                teoae.TestDuration = 100;
                teoae.StimulusLevel = 80;
                teoae.Start();
                Wait(ended);

                Assert.Equal(Tuple.Create(HardwarePassStatus.Refer, 100), Tuple.Create(results.Single().passresult, results.Single().acceptedSweeps));
                Assert.Equal(Tuple.Create(100, 80.0), running.Last());
                Assert.DoesNotContain(bands, b => b.band == 2 && b.pass);
                Assert.Equal(256, bulk);

                // A test that ended by itself holds nothing: it starts again, as does any other measurement.
                Assert.Null(hardware.RunningMeasurement);
                ended.Reset();
                teoae.Start();
                Wait(ended);
                Assert.Equal(2, results.Count);
                ended.Reset();
                // A long duration, so it is Stop that ends this run, and the ended test still
                // reports Refer.
                teoae.TestDuration = 30000;
                teoae.Start();
                teoae.Stop();
                Wait(ended);
                Assert.Equal(HardwarePassStatus.Refer, results.Last().passresult);

                // The first call records the current probe; asked again with that probe it answers
                // false, and after a new probe serial it answers true. The original serial is then
                // written back for the other tests.
                teoae.ShallRunCavityCheck();
                Assert.False(teoae.ShallRunCavityCheck());
                ISerialNumber serials = hardware.GetInterface<ISerialNumber>();
                string probeSerial = serials.GetSerialNumber(UnitType.ProbeSet);
                serials.SetSerialNumber(UnitType.ProbeSet, "20002");
                Assert.True(teoae.ShallRunCavityCheck());
                serials.SetSerialNumber(UnitType.ProbeSet, probeSerial);

                // Deactivated after the Libra was unplugged, the test activates again once it is back (as soon as its
                // stopped worker has reported its end, which comes on another thread).
                Device.Unplug();
                teoae.DeActivate();
                Assert.True(hardware.Connect(Device.Serial));
                // Activate throws InvalidOperationException until the stopped worker has reported
                // its end, so it is retried for up to 5 s.
                Assert.True(SpinWait.SpinUntil(() =>
                {
                    try
                    {
                        teoae.Activate();
                        return true;
                    }
                    catch (InvalidOperationException)
                    {
                        return false;
                    }
                }, 5000));
                teoae.DeActivate();
                // Deactivating turns the probe tone off again.
                Assert.False(Device.ProbeTone);
            });
        }

        [Fact]
        public void TeoaeCalibrationSetsTheClickLevelAndChecksTheGainAgainstTheNormOfTheSignal()
        {
            DeviceCoreTests.WithLibra(hardware =>
            {
                ITeoaeCalibration calibration = hardware.CreateMeasurement<ITeoaeCalibration>();
                var ranges = new List<Tuple<ErrorRange, double>>();
                var gainEvent = new ManualResetEvent(false);
                calibration.ProbeMichrophoneGainOutOfRange += (range, limit) => ranges.Add(Tuple.Create(range, limit));
                calibration.Signal = ZALNERO.Common.GeneralHardware.TEOAE.Calibration.SignalType.NonLinear;
                calibration.Start();
                // Here the gain is the value minus 10: 5 gives −5, within range; 25 gives 15,
                // above the limit of 10.
                calibration.CalibrationValue = 5;
                calibration.CalculateGain();
                Assert.Equal(-5, calibration.Gain);
                Assert.Empty(ranges);

                // Subscribed only now, so the wait below sees an event from the restarted run, not
                // from the calculation above.
                calibration.ProbeMichrophoneResult += gain => gainEvent.Set();
                calibration.CalibrationValue = 25;
                calibration.CalculateGain();
                Assert.Equal(15, calibration.Gain);
                Assert.Equal(new[] { Tuple.Create(ErrorRange.Above, 10.0) }, ranges);
                calibration.Stop();
                calibration.Start();
                // A restart keeps the last value set, 25, instead of going back to a default.
                Assert.Equal(25, calibration.CalibrationValue);
                Wait(gainEvent);
                calibration.Stop();
            });
        }

        [Fact]
        public void ClickMonitorCalibrationTakesBothSignalNamesAndReportsTheGainRange()
        {
            DeviceCoreTests.WithLibra(hardware =>
            {
                IClickMonitorCalibration calibration = hardware.CreateMeasurement<IClickMonitorCalibration>();
                var gains = new List<double>();
                var ranges = new List<Tuple<ErrorRange, double>>();
                calibration.ProbeMichrophoneResult += gain =>
                {
                    lock (gains)
                        gains.Add(gain);
                };
                calibration.ProbeMichrophoneGainOutOfRange += (range, limit) => ranges.Add(Tuple.Create(range, limit));

                // Starts at value 30 with the click signal. The gain here is the value minus 30,
                // so 45 gives 15, above the limit of 10.
                calibration.Signal = AuxSignal.Click;
                calibration.Start();
                Assert.Equal(30, calibration.CalibrationValue);
                calibration.CalibrationValue = 45;
                calibration.CalculateGain();
                Assert.Equal(15, calibration.Gain);
                Assert.Equal(new[] { Tuple.Create(ErrorRange.Above, 10.0) }, ranges);
                // The gain is reported twice, once by the calculation and once by the device's
                // event, and both reports carry 15.
                Until(() =>
                {
                    lock (gains)
                        return gains.Count == 2;
                });
                Assert.Equal(new[] { 15.0, 15.0 }, gains);
                calibration.Stop();

                // The reference tone, the other signal name, starts at the same value 30.
                calibration.Signal = AuxSignal.ReferenceTone;
                calibration.Start();
                Assert.Equal(30, calibration.CalibrationValue);
                calibration.Stop();
            });
        }

        [Fact]
        public void ImpedanceTransducerCalibrationStartsFromTheStoredLevel()
        {
            DeviceCoreTests.WithLibra(hardware =>
            {
                var calibration = hardware.CreateMeasurement<ImpedanceCalibration.ITransducerCalibration>();
                calibration.Output = ImpedanceCalibration.OutputTransducer.Probe;
                calibration.Signal = ImpedanceSignal.Ntd;
                calibration.Start();
                // Starting loads the stored level of 70; a value set before Stop is kept and comes
                // back on the next Start.
                Assert.Equal(70, calibration.CalibrationLevel);
                calibration.CalibrationValue = 12.5;
                calibration.Stop();

                calibration.Start();
                Assert.Equal(12.5, calibration.CalibrationValue);
                calibration.Stop();
            });
        }

        [Fact]
        public void ProbeSpeakerCalibrationReportsTheValueAndGainRanges()
        {
            DeviceCoreTests.WithLibra(hardware =>
            {
                var calibration = hardware.CreateMeasurement<ImpedanceCalibration.IProbeSpeakerCalibration>();
                var ranges = new List<Tuple<ImpedanceCalibration.ErrorRange, double>>();
                var gains = new List<double>();
                calibration.CalibrationValueRangeChanged += (range, limit) => ranges.Add(Tuple.Create(range, limit));
                // Both range events go into one list; the gain handler stores the negated limit,
                // so it shows as positive next to the value limits.
                calibration.ProbeMichrophoneGainOutOfRange += (range, limit) => ranges.Add(Tuple.Create(range, -limit));
                calibration.ProbeMichrophoneResult += gain => gains.Add(gain);
                calibration.Frequency = 226;
                calibration.Start();
                calibration.CalibrationValue = 5;
                calibration.CalibrationValue = 40;
                calibration.CalculateGain();
                calibration.Stop();

                Assert.Equal(new[] { Tuple.Create(ImpedanceCalibration.ErrorRange.MaxLimit, 30.0), Tuple.Create(ImpedanceCalibration.ErrorRange.MinLimit, 10.0) }, ranges);
                // Two gain reports in order: 0, then −35 for the value 40.
                Assert.Equal(new[] { 0, -35.0 }, gains);
                calibration.Start();
                // As with the other calibrations, a restart keeps the last value, 40.
                Assert.Equal(40, calibration.CalibrationValue);
                calibration.Stop();
            });
        }

        [Fact]
        public void VolumeCalibrationMeasuresEachCavityOnContinueAndCompletes()
        {
            DeviceCoreTests.WithLibra(hardware =>
            {
                var calibration = hardware.CreateMeasurement<IVolumeCalibration2>();
                // An AutoResetEvent, so each wait matches exactly one pause or the completion.
                var step = new AutoResetEvent(false);
                var paused = new List<double>();
                var measured = new List<double>();
                var completed = new List<CalibrationResult>();
                int ended = -1;
                calibration.CalibrationPaused += cavity =>
                {
                    paused.Add(cavity);
                    step.Set();
                };
                calibration.VolumeCalibrationResult += (cavity, frequency, volume) => measured.Add(volume);
                calibration.CalibrationComplete += result =>
                {
                    completed.Add(result);
                    step.Set();
                };
                calibration.EndMeasurement += code => ended = code;
                calibration.Start();
                // Four cavities, each paused until Continue; the fifth wait catches
                // CalibrationComplete. The volumes measured match the cavity sizes to 3 decimal
                // places.
                for (int i = 0; i < 4; i++)
                {
                    Wait(step);
                    calibration.Continue();
                }
                Wait(step);

                Assert.Equal(new[] { 0.2, 0.5, 2, 5 }, paused);
                Assert.Equal(new[] { 0.2, 0.5, 2, 5 }, measured.Select(v => Math.Round(v, 3)).ToArray());
                Assert.Equal(new[] { CalibrationResult.Completed }, completed.ToArray());
                // EndMeasurement comes after completion, with code 0, and afterwards Running is
                // false.
                Until(() => ended == 0);
                Assert.False(calibration.Running);
            });
        }

        [Fact]
        public void VolumeCalibrationStartsOnlyWhenConnectedStopWaitsForItsStepAndAFailedStepEndsIt()
        {
            // Without a connection Start throws and leaves Running false.
            var unconnected = LibraHardwareCreator.CreateHardware().CreateMeasurement<IVolumeCalibration2>();
            Assert.Throws<HardwareNotConnectedException>(() => unconnected.Start());
            Assert.False(unconnected.Running);

            DeviceCoreTests.WithLibra(hardware =>
            {
                var calibration = hardware.CreateMeasurement<IVolumeCalibration2>();
                var step = new ManualResetEvent(false);
                int ended = -1;
                // The handler sleeps 200 ms after signalling, so the Stop below is called while
                // the step is still running; Stop must wait for the step yet return within 1.5 s.
                calibration.VolumeCalibrationResult += (cavity, frequency, volume) =>
                {
                    step.Set();
                    Thread.Sleep(200);
                };
                calibration.EndMeasurement += code => ended = code;
                calibration.Start();
                calibration.Continue();
                Wait(step);
                var watch = Stopwatch.StartNew();
                calibration.Stop();
                Assert.InRange(watch.ElapsedMilliseconds, 0, 1500);

                calibration.Start();
                // Unplugging before Continue makes the step fail, and the measurement ends with
                // the HardwareError code.
                Device.Unplug();
                calibration.Continue();
                Until(() => ended == (int)ErrorCode.HardwareError);
            });
        }

        [Fact]
        public void ProbeStatusMonitorReportsTheProbeAndTheSpectrumOfItsCheck()
        {
            DeviceCoreTests.WithLibra(hardware =>
            {
                IProbeStatusMonitor monitor = hardware.GetInterface<IProbeStatusMonitor>();
                var statuses = new List<ProbeStatus>();
                var spectra = new List<double[]>();
                var data = new AutoResetEvent(false);
                monitor.ProbeStatusEvent += status => statuses.Add(status);
                monitor.ProbeDataReady += (ch1, ch2) =>
                {
                    spectra.Add(ch1);
                    data.Set();
                };
                // The monitor reports Initializing and then InEar. In the first channel's spectrum
                // at 1000 Hz and level 70, bin 46 holds 70 and bin 45 holds −10, checked to 3
                // places.
                monitor.Frequency = 1000;
                monitor.Level = 70;
                monitor.Start();
                Assert.True(monitor.IsRunning);
                Wait(data);
                Assert.Equal(new[] { ProbeStatus.Initializing, ProbeStatus.InEar }, statuses.ToArray());
                Assert.Equal(70, spectra[0][46], 3);
                Assert.Equal(-10, spectra[0][45], 3);
                monitor.Stop();
                Assert.False(monitor.IsRunning);

                // The Sig type puts 85 in bin 10 of the spectrum from the next run.
                monitor.Type = ProbeStatusType.Sig;
                monitor.Start();
                Wait(data);
                Assert.Equal(85, spectra[1][10], 3);
                monitor.Stop();
            });
        }

        [Fact]
        public void MaximalsTestEarAndSpecsComeFromTheDevice()
        {
            DeviceCoreTests.WithLibra(hardware =>
            {
                // The probe lists 13 maximals: every pure tone reaches 110 and the last entry 90.
                // The shoulder box lists none.
                IMaximalInfo[] maximals = hardware.GetInterface<IMaximalReader>().GetMaximal(OutputType.Probe).ToArray();
                Assert.Equal(13, maximals.Length);
                Assert.All(maximals.Where(m => m.SignalType == ImpedanceSignal.PureTone), m => Assert.Equal(110, m.MaxLevel));
                Assert.Equal(90, maximals.Last().MaxLevel);
                Assert.Empty(hardware.GetInterface<IMaximalReader>().GetMaximal(OutputType.ShoulderBox));

                hardware.GetInterface<ISetTestEar>().SetTestEarSide(Ear.Right);
                // The right ear is sent to the device as 2.
                Assert.Equal(2, Device.TestEar);

                IDPSpecs specs = hardware.GetInterface<IDeviceSpecs>().GetSpecifications<IDPSpecs>();
                // DP maximals at each listed frequency for the second argument 1; the 12000 Hz
                // entry is 0.
                Assert.Equal(new[] { 65, 80, 80, 75, 65, 0 }, new[] { 125, 1000, 1200, 6000, 10000, 12000 }.Select(f => specs.GetMaximal(f, 1)).ToArray());
            });
        }

        [Fact]
        public void ShoulderBoxButtonReportsEachPushOnce()
        {
            DeviceCoreTests.WithLibra(hardware =>
            {
                var pushes = new List<int>();
                hardware.GetInterface<IShoulderBoxButton>().ShoulderBoxButtonPushed += button => pushes.Add(button);
                // Two pushes of button 1 in a row give one report, and button 2 then gives its
                // own.
                Device.PushShoulderBoxButton(1);
                Device.PushShoulderBoxButton(1);
                Device.PushShoulderBoxButton(2);
                Assert.Equal(new[] { 1, 2 }, pushes);
            });
        }
    }
}
