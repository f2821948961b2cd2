using System;
using Seldavex.Common.HardwareTools.Auxillary;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.StandardCommunication;

namespace ZALNERO.Libra.Common.LibraHardware {
    /// <summary>
    /// Base class for all measurements
    /// </summary>
    internal abstract class MeasurementBase : IMeasurement {
        protected readonly IHardware hardware;
        protected volatile bool running;
        internal const short NoData = 32700;

        #region Constructor
        /// <summary>
        ///     Ctor 
        /// </summary>
        /// <param name="hardware">Hardware for calibration</param>
        protected MeasurementBase(IHardware hardware) {
            this.hardware = hardware;
            running = false;
        }
        #endregion Constructor

        #region IMeasurement members

        /// <summary>
        ///     Measurement id
        /// </summary>
        public abstract int MeasurementId { get; }

        /// <summary>
        ///     <see cref="IMeasurement.Running">Running</see>
        /// </summary>
        public bool Running {
            get {
                // Shares the lock with Start so a reader does not see Running change halfway
                // through registration.
                lock (this) {
                    return running;
                }
            }
        }

        /// <summary>
        ///     Checks if the given feature is supported
        /// </summary>
        /// <param name="name">The feature name</param>
        /// <returns>Whether the feature is supported</returns>
        public abstract bool GetFeatureSupported(String name);

        /// <summary>
        ///     Returns the IMeasurement deriving interface from which this instance implements
        /// </summary>
        public abstract Type GetInterfaceType { get; }

        /// <summary>
        ///     Start the measurement
        /// </summary>
        public void Start() {
            if ((hardware.Communication == null) || (!hardware.Communication.Connected)) {
                throw new HardwareNotConnectedException();
            }

            lock (this) {
                if (!running) {
                    // Registers this measurement as the hardware's current one after the
                    // connection check; a repeated Start while running skips this step.
                    hardware.RunningMeasurement = this;
                    running = true;
                }
            }

            Start(hardware.Communication, false);
        }

        /// <summary>
        ///     Stops the currently running measurement
        /// </summary>
        public void Stop() {
            Stop(hardware.Communication);
            running = false;
            // Clears the slot only if it still holds this measurement, so stopping an old
            // measurement does not clear a newer one.
            if (Equals(hardware.RunningMeasurement)) {
                hardware.RunningMeasurement = null;
            }
        }

        /// <summary>
        ///     Raised when a measurement ends or is stopped
        /// </summary>
        public event EndMeasurementDelegate EndMeasurement;

        #endregion IMeasurement members

        /// <summary>
        ///     Abstract start function. called by Start after checking if measurement is already running
        /// </summary>
        /// <param name="comm">The communication to use</param>
        /// <param name="commandLogMode">Whether running in command log mode</param>
        protected abstract void Start(IStandardCommunication comm, bool commandLogMode);

        /// <summary>
        ///     Stops the hardware from performing the measurement
        /// </summary>
        /// <param name="comm">communication to use</param>
        protected virtual void Stop(IStandardCommunication comm) {
            // A disconnected link gets no stop command; the caller still clears the running state.
            if (comm.Connected) {
                var parameters = new Parameters();
                parameters.Write((ushort)(ControlCommand.Stop));
                LibraHardware.SendCommand(comm, Command.SetControlMeasurement, ref parameters);
            }
        }

        protected void MeasurementEnded(Enum errorCode) {
            running = false;
            if (Equals(hardware.RunningMeasurement)) {
                hardware.RunningMeasurement = null;
            }

            if (EndMeasurement != null) {
                // The unboxing cast needs an enum whose underlying type is int; any other
                // underlying type throws InvalidCastException.
                EndMeasurement((int)(object)errorCode);
            }
        }
    }
}
