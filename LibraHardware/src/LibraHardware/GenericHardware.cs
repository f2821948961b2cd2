/*
 * Provides the shared base for hardware implementations. The constructor builds an OAE and a TEOAE
 * measurement factory, a calibration manager, a license and a serial-number object, and these are
 * later handed out by requested type. GetInterface maps specific interfaces to these objects and
 * passes other OAE-namespace types to the OAE factory. CreateMeasurement builds the listed
 * calibration measurements directly and routes other types to a factory by namespace prefix.
 * RunningMeasurement holds at most one running measurement under a lock on the instance. Connect
 * and Disconnect throw unless a subclass overrides them.
 */
using System;
using System.Collections.Generic;
namespace ZALNERO.Libra.Common.LibraHardware
{
	using ZALNERO.Common.GeneralHardware;
	using ZALNERO.Common.GeneralHardware.Auxiliary;
	using ZALNERO.Common.GeneralHardware.HardwareCalibration;
	using ZALNERO.Common.GeneralHardware.Impedance;
	using ZALNERO.Common.GeneralHardware.Impedance.Calibration;
	using ZALNERO.Common.GeneralHardware.OAE.Calibration;
	using ZALNERO.Common.GeneralHardware.TEOAE;
	using ZALNERO.Common.License;
	using ZALNERO.Common.StandardCommunication;
	using ZALNERO.Libra.Common.LibraHardware.Auxiliary;
	using ZALNERO.Libra.Common.LibraHardware.Calibration;
	using ZALNERO.Libra.Common.LibraHardware.Oae;
	using ZALNERO.Libra.Common.LibraHardware.TEOAE;

	internal abstract class GenericHardware : IHardware, IGeneralHardware
	{
		/// <summary>
		/// The running measurement, null if no measurement is running.
		/// </summary>
		protected IMeasurement runningMeasurement = null;

		#region Virtual members

		public virtual string ProductName { get; } = "";

		public virtual IList<long> DetectedHardware { get; } = new long[0];

		/// <summary>
		/// Defaults are serial 1 and both the Serial and Usb flags; derived classes override these.
		/// </summary>
		public virtual long Serial { get; protected set; } = 1;

		public virtual ConnectionType ConnectionType { get; } = ConnectionType.Serial | ConnectionType.Usb;

		/// <summary>
		/// The empty default handler lets NotifyConnected raise the event without a null check.
		/// </summary>
		public event ConnectionEstablishedDelegate ConnectionEstablished = delegate { };

		/// <summary>
		/// The factories and the calibration manager receive this before any derived-class
		/// constructor has run.
		/// </summary>
		protected GenericHardware()
		{
			this.oaeFactory = new ZALNERO.Libra.Common.LibraHardware.Oae.MeasurementFactory(this);
			this.teoaeFactory = new ZALNERO.Libra.Common.LibraHardware.TEOAE.MeasurementFactory(this);
			this.calibrationManager = new CalibrationManager(this);
			this.license = new License();
			this.serialNumber = new SerialNumber(this);
		}

		public virtual T GetInterface<T>()
		{
			var t = typeof(T);
			// FullName is null for generic parameter types, so those return default before
			// StartsWith could be called on null.
			if (t.FullName == null) return default(T);
			else if (t == typeof(ICalibrationManager))
			{
				return (T)(object)this.calibrationManager;
			}
			else if (t == typeof(ZALNERO.Common.GeneralHardware.Common.Calibration.ICalibrationSetup))
			{
				return (T)(object)calibrationManager.CalibrationSetup;
			}
			else if (t == typeof(IImpedanceSetup))
			{
				return (T)(object)calibrationManager.CalibrationSetup.ImpedanceSetup;
			}
			else if (t == typeof(IDpoaeSetup))
			{
				return (T)(object)calibrationManager.CalibrationSetup.DpoaeSetup;
			}
			else if (t == typeof(ZALNERO.Common.License.ILicense))
			{
				return (T)(object)license;
			}
			else if (t == typeof(ISerialNumber))
			{
				return (T)(object)serialNumber;
			}
			else if (t == typeof(IImpedanceStandard))
			{
				return (T)(object)impedanceStandard;
			}
			else if (t.FullName.StartsWith("ZALNERO.Common.GeneralHardware.OAE") && oaeFactory != null)
			{
				// Any OAE-namespace type not matched above goes to the OAE factory. TEOAE types do
				// not match here, because after the namespace's final dot their names continue
				// with T, not O.
				return oaeFactory.GetInterface<T>();
			}

			return default(T);
		}

		public virtual bool GetFeatureSupported(string name)
		{
			return false;
		}

		public virtual event ConnectionLostDelegate ConnectionLost;

		#endregion

		public virtual int ProductId { get; }

		public virtual T CreateMeasurement<T>()
		{
			var type = typeof(T);
			// The listed calibration types are built here, with this hardware passed in, before
			// any factory is asked. Other types are routed by namespace prefix through GetFactory,
			// and unknown types give default.
			if (type == typeof(IOutputCalibration))
			{
				return (T)(object)new OutputCalibration(this);
			}
			else if (type == typeof(IPressureCalibration))
			{
				return (T)(object)new PressureCalibration(this);
			}
			else if (type == typeof(IVolumeCalibration))
			{
				return (T)(object)new VolumeCalibration(this);
			}
			else if (type == typeof(IVolumeTest))
			{
				return (T)(object)new VolumeTest(this);
			}
			else if (type == typeof(ZALNERO.Common.GeneralHardware.Impedance.Calibration.ITransducerCalibration))
			{
				return (T)(object)new ZALNERO.Libra.Common.LibraHardware.Impedance.Calibration.TransducerCalibration(this);
			}
			else if (type == typeof(IProbeSpeakerCalibration))
			{
				return (T)(object)new ZALNERO.Libra.Common.LibraHardware.Impedance.Calibration.ProbeSpeakerCalibration(this);
			}
			else if (type == typeof(IVolumeCalibration2))
			{
				return (T)(object)new ZALNERO.Libra.Common.LibraHardware.Impedance.Calibration.VolumeCalibration2(this);
			}

			IMeasurementFactory factory = GetFactory(type.FullName);
			if (factory != null)
			{
				return factory.CreateMeasurement<T>();
			}

			return default(T);
		}

		#region IHardware Members
		public IStandardCommunication Communication { get; set; }

		public bool Connected
		{
			get
			{
				// Reports false instead of throwing when no Communication has been set.
				return this.Communication?.Connected ?? false;
			}
		}

		public virtual bool Connect(long serialnumber)
		{
			throw new NotSupportedException();
		}

		public virtual void Disconnect()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// The current running measurement, null if no measurements are running.
		/// </summary>
		public IMeasurement RunningMeasurement
		{
			get
			{
				// A finished measurement stays stored but reads as null, so callers only ever see
				// a measurement whose Running is true.
				lock (this)
				{
					if (this.runningMeasurement != null && this.runningMeasurement.Running)
					{
						return this.runningMeasurement;
					}
					else return null;
				}
			}

			set
			{
				lock (this)
				{
					// Only a measurement that is still running blocks the set. A finished or null
					// one can be replaced by any value, including null.
					if (this.runningMeasurement != null && this.runningMeasurement.Running)
					{
						throw new MeasurementRunningException();
					}

					this.runningMeasurement = value;
				}
			}
		}

		protected readonly CalibrationManager calibrationManager;

		public CalibrationSetup CalibrationSetup { get { return calibrationManager.CalibrationSetup; } }

		#endregion

		protected readonly License license;
		private readonly ISerialNumber serialNumber;
		private readonly IImpedanceStandard impedanceStandard = new ImpedanceStandard();

		protected void NotifyConnected()
		{
			// Runs the handlers synchronously on the caller's thread; this works with no
			// subscribers because of the empty default handler.
			ConnectionEstablished();
		}

		private readonly IMeasurementFactory oaeFactory;
		private readonly IMeasurementFactory teoaeFactory;

		/// <summary>
		/// Chooses a factory by the requested type's full-name prefix; any other name returns null.
		/// </summary>
		private IMeasurementFactory GetFactory(string typeName)
		{
			if (typeName.StartsWith("ZALNERO.Common.GeneralHardware.TEOAE"))
			{
				return this.teoaeFactory;
			}
			else if (typeName.StartsWith("ZALNERO.Common.GeneralHardware.OAE"))
			{
				return this.oaeFactory;
			}

			return null;
		}
	}
}
