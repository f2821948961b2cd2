// Stand-in for the Eclipse instrument and its USB driver: a plain IGeneralHardware that keeps the device's
// calibration in memory and offers the interfaces the Eclipse OAE calibration program (CalibrationEclipseOae) asks for.
namespace EclipseHardware
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    using ZALNERO.Common.GeneralHardware;
    using ZALNERO.Common.GeneralHardware.Auxiliary;
    using ZALNERO.Common.GeneralHardware.HardwareCalibration;
    using ZALNERO.Common.GeneralHardware.OAE.Calibration;
    using ZALNERO.Common.GeneralHardware.TEOAE.Calibration;
    using ZALNERO.Common.StandardCommunication.Tools;

    /// <summary>
    /// The Eclipse device: connection, versions, calibration dates, calibration manager and calibration measurements.
    /// </summary>
    public class EclipseDevice : IGeneralHardware, IVersionInfo, ICalibrationInformation, ILoggerManager
    {
        private readonly EclipseCalibrationManager calibrationManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="EclipseDevice"/> class.
        /// </summary>
        public EclipseDevice(int productId)
        {
            this.ProductId = productId;
            this.calibrationManager = new EclipseCalibrationManager(this);
        }

        /// <inheritdoc />
        public event ConnectionEstablishedDelegate ConnectionEstablished = delegate { };

        /// <inheritdoc />
        public event ConnectionLostDelegate ConnectionLost = delegate { };

        /// <inheritdoc />
        public string ProductName => "Eclipse";

        /// <inheritdoc />
        public int ProductId { get; }

        /// <inheritdoc />
        public IList<long> DetectedHardware => new[] { this.Serial };

        /// <inheritdoc />
        public long Serial => 1;

        /// <inheritdoc />
        public ConnectionType ConnectionType => ConnectionType.Usb;

        /// <inheritdoc />
        public bool Connected { get; private set; }

        /// <inheritdoc />
        public IMeasurement RunningMeasurement { get; internal set; }

        /// <inheritdoc />
        public Version HardwareVersion => new Version(this.ProductId, 0);

        /// <inheritdoc />
        public Version FirmwareVersion => typeof(EclipseDevice).Assembly.GetName().Version;

        /// <inheritdoc />
        public DateTime LastCalibrationDate { get; internal set; }

        /// <inheritdoc />
        public DateTime NextCalibrationDate { get; set; }

        /// <inheritdoc />
        public bool EnableLogging { get; set; }

        /// <inheritdoc />
        public bool Connect(long serial)
        {
            this.Connected = serial == -1 || serial == this.Serial;
            this.Log("Connect " + serial + ": " + this.Connected);
            if (this.Connected)
            {
                this.ConnectionEstablished();
            }

            return this.Connected;
        }

        /// <inheritdoc />
        public void Disconnect()
        {
            this.RunningMeasurement?.Stop();
            this.Connected = false;
            this.Log("Disconnect");
        }

        /// <inheritdoc />
        public T GetInterface<T>()
        {
            if (typeof(T) == typeof(ICalibrationManager))
            {
                return (T)(object)this.calibrationManager;
            }

            return this is T ? (T)(object)this : default(T);
        }

        /// <inheritdoc />
        public T CreateMeasurement<T>()
        {
            if (typeof(T) == typeof(ITransducerCalibration))
            {
                return (T)(object)new TransducerCalibration(this, this.calibrationManager.Working);
            }

            if (typeof(T) == typeof(ITeoaeCalibration))
            {
                return (T)(object)new TeoaeCalibration(this, this.calibrationManager.Working);
            }

            return default(T);
        }

        /// <summary>
        /// Writes a device operation to the trace while logging is enabled (service mode).
        /// </summary>
        internal void Log(string operation)
        {
            if (this.EnableLogging)
            {
                Trace.WriteLine("Eclipse: " + operation);
            }
        }
    }
}
