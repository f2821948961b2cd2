/*
 * Steps a volume calibration at frequency 226 through the cavity sizes 200, 500, 2000 and 5000,
 * one step per Continue call. Start rewinds the shared enumerator to the first cavity and raises
 * CalibrationPaused with its size. Each Continue then runs a task that measures the current
 * cavity, reports the result, and either pauses on the next cavity or sends a closing command and
 * ends the measurement. Stop waits briefly for a running step before stopping the base
 * measurement. Continue reads the enumerator's Current, which throws before the first MoveNext, so
 * Start must come first.
 */
namespace ZALNERO.Libra.Common.LibraHardware.Impedance.Calibration
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using ZALNERO.Common.GeneralHardware.Impedance;
    using ZALNERO.Common.GeneralHardware.Impedance.Calibration;
    using ZALNERO.Common.StandardCommunication;

    internal class VolumeCalibration2 : MeasurementBase, IVolumeCalibration2
    {
        private const int Frequency = 226;

        /// <summary>
        /// The enumerator walks these in order, so the four entries mean four Continue calls
        /// complete the calibration.
        /// </summary>
        private static readonly IEnumerable<int> Cavities = new[] { 200, 500, 2000, 5000 };

        /// <summary>
        /// Shared by Start and every Continue task without a lock, so steps must not overlap.
        /// </summary>
        private readonly IEnumerator<int> cavitySize = Cavities.GetEnumerator();

        private Task task;

        /// <summary>
        /// Sizes are reported divided by this, so 500 becomes 0.5.
        /// </summary>
        private const double CavityScaling = 1000;

        private readonly object taskLock = new object();

        public VolumeCalibration2(IHardware hardware)
            : base(hardware)
        {
        }

        /// <summary>
        /// Events start with empty handlers, which lets them be raised without null checks.
        /// </summary>
        public event Action<double, int, double> VolumeCalibrationResult = (c, d, e) => { };
        
        public event Action<CalibrationResult> CalibrationComplete = c => { };

        public event Action<double> CalibrationPaused = c => { };

        public void Continue()
        {
            // Each call creates a new task, stores it in place of the old one and starts it;
            // Continue returns before the step finishes.
            this.task = new Task(() =>
            {
                try
                {
                    Parameters parameters = default(Parameters);
                    // The request carries the frequency, the current cavity and the on flag 1.
                    parameters.WriteInt16Values(Frequency, this.cavitySize.Current, (short)1);

                    hardware.Communication.SendCommand((ushort)Command.SetVolumeCalibration, ref parameters);
                    // The leading reply bytes are skipped, and the float after them is reported
                    // with the scaled cavity and the frequency; cavity 2000 is reported as 2.0.
                    parameters.Skip(4);
                    this.VolumeCalibrationResult(this.cavitySize.Current / CavityScaling, Frequency, parameters.ReadSingle());

                    // After 5000, MoveNext returns false, so the fourth Continue sends the
                    // all-zero closing command and ends with NoError.
                    if (this.cavitySize.MoveNext())
                    {
                        this.CalibrationPaused(this.cavitySize.Current / CavityScaling);
                    }
                    else
                    {
                        parameters = default(Parameters);
                        parameters.WriteInt16Values(0, 0, (short)0);

                        hardware.Communication.SendCommand((ushort)Command.SetVolumeCalibration, ref parameters);
                        this.CalibrationComplete(CalibrationResult.Completed);
                        this.MeasurementEnded(ErrorCode.NoError);
                    }
                }
                catch (Exception)
                {
                    // A failed command ends the calibration with an error instead of being lost
                    // in the task.
                    this.MeasurementEnded(ErrorCode.HardwareError);
                }

                // Cleared under taskLock, which Stop takes only to read the task.
                lock (this.taskLock)
                {
                    this.task = null;
                }
            });

            this.task.Start();
        }

        public override int MeasurementId
        {
            get { return 0x40020004; }
        }

        public override bool GetFeatureSupported(string name)
        {
            return false;
        }

        public override Type GetInterfaceType
        {
            get { return typeof(IVolumeCalibration2); }
        }

        protected override void Start(IStandardCommunication comm, bool commandLogMode)
        {
            this.cavitySize.Reset();
            this.cavitySize.MoveNext();
            // The first cavity, 200, is announced as 0.2, and the calibration then waits for
            // Continue.
            this.CalibrationPaused(this.cavitySize.Current / CavityScaling);
        }

        protected override void Stop(IStandardCommunication comm)
        {
            Task step;
            lock (this.taskLock)
            {
                step = this.task;
            }

            if (step != null)
            {
                // Waits at most 2000 ms; if the step is still running, the base stop goes ahead
                // anyway.
                step.Wait(2000);
            }

            base.Stop(comm);
        }

        protected virtual void ProcessHardwareMeasurement(System.IO.BinaryReader reader, byte version)
        {
            throw new NotSupportedException();
        }
    }
}
