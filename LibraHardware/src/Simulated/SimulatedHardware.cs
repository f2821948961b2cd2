/*
 * Simulates a single device on top of GenericHardware, using a SimulatedCommunication and
 * reporting one detected device with serial 1. CreateMeasurement adds simulated DP-gram, DP I/O
 * and TEOAE measurements. GetInterface adds probe status, test ear, calibration information,
 * device specs, boot and hardware-id objects. Both fall back to the base class for other types.
 * Connection state lives in the connected and serial fields, which Connect sets and Serial checks.
 */
using System;

using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.OAE;
using ZALNERO.Common.StandardCommunication.Tools;
using ZALNERO.Libra.Common.LibraHardware;
using ZALNERO.Libra.Common.LibraHardware.Calibration;
using ZALNERO.Libra.Common.LibraHardware.Impedance;
using ZALNERO.Libra.Common.LibraHardware.Simulation.Impedance;
using ZALNERO.Libra.Common.LibraHardware.Simulation.TEOAE;
using ZALNERO.Libra.Common.LibraHardware.Simulation.DPOAE;

using System.Collections.Generic;
using ZALNERO.Common.StandardCommunication;
using ZALNERO.Common.License;

using ZALNERO.Common.GeneralHardware.TEOAE;
using ZALNERO.Common.GeneralHardware.HardwareCalibration;
using ZALNERO.Common.GeneralHardware.Auxiliary;
using ZALNERO.Common.GeneralHardware.OAE.Calibration;
using ZALNERO.Common.GeneralHardware.Impedance.Calibration;

namespace ZALNERO.Libra.Common.Simulated
{
	using Seldavex.Common.HardwareTools.Auxillary;
	using ProbeStatusMonitor = ZALNERO.Libra.Common.LibraHardware.Simulation.Impedance.ProbeStatusMonitor;

	internal class SimulatedHardware : GenericHardware, ZALNERO.Common.GeneralHardware.IGeneralHardware,
		ICommunicationControl, IBoot
	{
		private readonly BootedActions bootedActions = new BootedActions();

		public SimulatedHardware()
		{
			// Communication is set first because license.Communication copies it at the end of the
			// constructor.
			this.Communication = new SimulatedCommunication("Libra");

			this.calibrationInformation = new CalibrationInformation(this);
			this.probeStatusMonitor = new ProbeStatusMonitor(this);
			this.setTestEar = new SetTestEar(this);

			this.deviceSpecs = new DeviceSpecs(this);

			license.Communication = Communication;
		}

		public override IList<long> DetectedHardware
		{
			get
			{
				return new long[] { 1 };
			}
		}

		/// <summary>
		/// Throws until Connect succeeds; before that, the serial field holds -1.
		/// </summary>
		public override long Serial
		{
			get
			{
				if (!this.connected)
					throw new HardwareNotConnectedException();

				return serial;
			}
		}

		public override bool Connect(long serialNumber)
		{
			if (this.connected)
			{
				// While connected, a serial other than 0 or the current one is refused. 0 or the
				// same serial reconnects without raising ConnectionEstablished.
				if (serialNumber != 0 && this.serial != serialNumber)
					return false;
				else // Allow re-connecting
				{
					this.Communication.Connect(serialNumber);
					this.connected = true;
					return true;
				}
			}
			else
			{
				// When not connected, 1, 0 and -1 all connect as serial 1 and raise
				// ConnectionEstablished. For example, Connect(5) returns false and Connect(-1)
				// makes Serial 1.
				if (serialNumber != 1 && serialNumber != 0 && serialNumber != -1)
					return false;

				this.serial = 1;
				this.Communication.Connect(this.serial);
				this.connected = true;
				NotifyConnected();
				return true;
			}
		}

		public override void Disconnect()
		{
			// The flag is cleared before the communication is closed, so Serial throws from then
			// on; the serial field keeps 1 for a later reconnect.
			this.connected = false;
			this.Communication.Disconnect();
		}

		public override ConnectionType ConnectionType
		{
			get { return default(ConnectionType); }
		}

		public override string ProductName
		{
			get { return "Simulation"; }
		}

		public override T CreateMeasurement<T>()
		{
			// Non-interface types return default without reaching the base class, so the base
			// lookups only ever see interface types.
			if (!typeof(T).IsInterface)
				return default(T);

			if (typeof(T) == typeof(IDpGramMeasurement))
			{
				return (T)(object)new DpGramMeasurement(this);
			}
			else if (typeof(T) == typeof(IDpIoMeasurement))
			{
				return (T)(object)new DpIoMeasurement(this);
			}
			else if (typeof(T) == typeof(ITEOAEMeasurement))
			{
				return (T)(object)new TeoaeMeasurement(this);
			}

			return base.CreateMeasurement<T>();
		}

		public override T GetInterface<T>()
		{
			if (typeof(T) == typeof(IProbeStatusMonitor))
			{
				return (T)(object)probeStatusMonitor;
			}
			else if (typeof(T) == typeof(IDeviceSpecs))
			{
				return (T)(object)deviceSpecs;
			}
			else if (typeof(T) == typeof(ISetTestEar))
			{
				return (T)(object)setTestEar;
			}
			else if (typeof(T) == typeof(ICalibrationInformation))
			{
				return (T)(object)calibrationInformation;
			}
			else if (typeof(T) == typeof(IBoot))
			{
				return (T)(object)this;
			}
			else if (typeof(T) == typeof(HardwareId))
			{
				// A HardwareId request returns a fixed enum value rather than an object held by
				// this class.
				return (T)(object)HardwareId.OtoAccessIII;
			}

			return base.GetInterface<T>();
		}

		private readonly CalibrationInformation calibrationInformation;
		private readonly ProbeStatusMonitor probeStatusMonitor;
		private readonly SetTestEar setTestEar;
		private readonly IDeviceSpecs deviceSpecs;

		private bool connected = false;
		private long serial = -1;

		/// <summary>
		/// The empty default handler overrides the base event; this class does not raise it.
		/// </summary>
		public override event ConnectionLostDelegate ConnectionLost = delegate() { };

		public void Reset()
		{
		}

		#region IBoot Members

		public event Action DspReset = delegate() { };

		public event Action<MeasurementGroup> AttemptDspBooted = delegate( MeasurementGroup c ) { };

		/// <summary>
		/// Only stores the group. It does not raise AttemptDspBooted or run actions registered
		/// through RegisterDspBooted.
		/// </summary>
		public void Boot( MeasurementGroup measurementGroup )
		{
			this.BootedModuleId = measurementGroup;
		}

		/// <summary>
		/// Gets the ID of the measurement that is booted into the device.
		/// Returns 0 if no measurement module is currently booted onto the device.
		/// </summary>
		/// <value>The measurement module ID.</value>
		public MeasurementGroup BootedModuleId { get; private set; }

		public void RegisterDspBooted( MeasurementGroup activeGroup, BootPriority priority, Action action )
		{
			bootedActions.RegisterDspBooted( activeGroup, priority, action );
		}

		#endregion

		#region IGeneralHardware Members

		/// <summary>
		/// These explicit implementations forward to the public members, so IGeneralHardware
		/// callers get the same results.
		/// </summary>
		bool IGeneralHardware.Connected
		{
			get { return Connected; }
		}
		IMeasurement IGeneralHardware.RunningMeasurement
		{
			get
			{
				return RunningMeasurement;
			}
		}
		T IGeneralHardware.GetInterface<T>()
		{
			return GetInterface<T>();
		}

		#endregion

		#region ICommunicationControl Members

		public event CommunicationChangedDelegate CommunicationChangedDelegate = delegate( IStandardCommunication c ) { };

		/// <summary>
		/// Seen through ICommunicationControl, Communication reads as null and cannot be set, while
		/// the public Communication property holds the SimulatedCommunication.
		/// </summary>
		IStandardCommunication ICommunicationControl.Communication
		{
			get
			{
				return null;
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		#endregion
	}
}
