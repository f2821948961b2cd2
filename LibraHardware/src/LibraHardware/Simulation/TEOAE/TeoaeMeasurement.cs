/*
 * Runs a simulated TEOAE test as a timed loop. DoMeasurement derives all running and band values
 * from the step number. It stops after the last step or when a wait is cut short, and in both
 * cases it still raises bulk data and then the end result. Band criteria collected by
 * AddbandCriteria are read on every step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.TEOAE;
using ZALNERO.Libra.Common.Simulated;

namespace ZALNERO.Libra.Common.LibraHardware.Simulation.TEOAE
{
    /// <summary>
    /// Simulated TEOAE test. Every 100 ms of test time it adds 10 accepted sweeps, raises the
    /// running status and the status of each band, and ends after TestDuration (seconds or
    /// sweeps) with bulk data and the end result. The band signal grows by 1 dB a step over a 0 dB
    /// noise; a band passes when it exceeds its SNR, the test when NoOfBandsToPass bands pass.
    /// </summary>
    internal class TeoaeMeasurement : ZALNERO.Libra.Common.Simulated.MeasurementBase, ITEOAEMeasurement
    {
        private const int StepTime = 100;
        private const int SweepsPerStep = 10;
        private const int FFTSize = 512;
        private const int SamplingRate = 22050;
        private readonly List<TEBandSettings> bandSettings = new List<TEBandSettings>();

        public TeoaeMeasurement(SimulatedHardware hardware)
            : base(hardware)
        {
        }

        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check.
        /// </summary>
        public event OnTEDataReadyDelegate onTEDataReady = data => { };
        public event OnEndTestDelegate onTEEndTest = data => { };
        public event OnTEOAEProbeDelegate onTEProbeStatus = status => { };
        public event OnTEOAEBulkDataDelegate onTEBulkData = data => { };
        public event OnTEBandDataDelegate onTEBandData = data => { };

        public int TestDuration { get; set; }
        public bool DurationAsSeconds { get; set; }
        public int StimulusLevel { get; set; }
        public int NoOfBandsToPass { get; set; }
        public bool PassReferEnabled { get; set; }

        public override int MeasurementId
        {
            get { return 524289; }
        }

        public override Type GetInterfaceType
        {
            get { return typeof(ITEOAEMeasurement); }
        }

        public override bool GetFeatureSupported(string name)
        {
            return false;
        }

        public void Activate() { }
        public void DeActivate() { if (Running) Stop(); }
        public void AddbandCriteria(TEBandSettings set) { bandSettings.Add(set); }
        public bool ShallRunCavityCheck() { return false; }

        /// <summary>
        /// The number of 100 ms steps TestDuration asks for.
        /// </summary>
        private int Steps
        {
            // For example, 5 seconds gives 5000 / 100 = 50 steps, and 95 sweeps gives 9 steps
            // because of integer division. Zero or negative durations still run one step.
            get { return Math.Max(1, DurationAsSeconds ? TestDuration * 1000 / StepTime : TestDuration / SweepsPerStep); }
        }

        protected override void DoMeasurement()
        {
            var data = new RunningData { stimLevel = StimulusLevel, noiselevel = 0 };
            int passed = 0;
            int step = 0;
            // Steps is evaluated again on every pass, so a TestDuration changed mid-test changes
            // the step count.
            while (step < Steps)
            {
                ResetStartTime();
                // Breaking out skips the remaining steps, but the bulk data and end result below
                // are still raised.
                if (!WaitForNextMeasurement(StepTime))
                    break;

                step++;
                data.time = step * StepTime / 1000.0;
                data.accepted = step * SweepsPerStep;
                // Reproducibility reaches 95 at step 9 and is capped at 99 from step 10 on.
                data.waverepro = Math.Min(99, 50 + 5 * step);
                data.totalOAEResponse = 10 + step;
                onTEDataReady(data);

                // The count is reset on every step, so only the final step's bands decide the
                // result.
                passed = 0;
                foreach (var band in bandSettings)
                {
                    var bandData = new BandData { band = band.bandNumber, start = band.startFreq, end = band.stopFreq, signal = step, noise = 0 };
                    // With SNR 6, a band passes from step 7 on, since signal equals the step
                    // number.
                    bandData.pass = bandData.signal - bandData.noise > band.SNR;
                    passed += bandData.pass ? 1 : 0;
                    onTEBandData(bandData);
                }
            }

            // The OAE and noise arrays hold 256 zeros each.
            onTEBulkData(new BulkData { samplingRate = (short)SamplingRate, oaeList = new double[FFTSize / 2], noiseList = new double[FFTSize / 2] });
            running = false;
            hardware.RunningMeasurement = null;
            onTEEndTest(new EndTestData
            {
                passresult = passed >= NoOfBandsToPass && bandSettings.Any() ? HardwarePassStatus.Pass : HardwarePassStatus.Refer,
                acceptedSweeps = data.accepted,
                reproducability = data.waverepro,
                totalOAEResponse = data.totalOAEResponse,
            });
        }
    }
}
