/*
 * Hands out OAE services and measurements for the given hardware. GetInterface returns the same
 * DpoaeStandard and the shared CalibrationNorms instance on every call, while CreateMeasurement
 * builds a new object each time. Both return default(T), which is null for interface types, for
 * any type they do not recognize.
 */
using System;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.StandardCommunication;
using ZALNERO.Libra.Common.LibraHardware.Calibration;
using ZALNERO.Libra.Common.LibraHardware.Oae.Calibration;


namespace ZALNERO.Libra.Common.LibraHardware.Oae
{
	class MeasurementFactory : IMeasurementFactory
	{
		private readonly IHardware hardware;

		private readonly DpoaeStandard standard = new DpoaeStandard();
		private readonly ZALNERO.Common.GeneralHardware.OAE.Calibration.ICalibrationNorms calibrationNorms = ZALNERO.Libra.Common.LibraHardware.Calibration.CalibrationNorms.Instance;

		public MeasurementFactory(IHardware hardware)
		{
			this.hardware = hardware;
		}

		public T GetInterface<T>()
		{
			System.Type t = typeof(T);
			// Types are matched exactly, so asking for a base or derived interface returns
			// default(T).
			if (t == typeof(ZALNERO.Common.GeneralHardware.OAE.Calibration.IDpoaeStandard))
			{
				return (T)(object)standard;
			}
			else if (t == typeof(ZALNERO.Common.GeneralHardware.OAE.Calibration.ICalibrationNorms))
			{
				return (T)(object)calibrationNorms;
			}

			return default(T);
		}

		public T CreateMeasurement<T>()
		{
			if (typeof(T) == typeof(ZALNERO.Common.GeneralHardware.OAE.Calibration.ITransducerCalibration))
			{
				return (T)(object)new ZALNERO.Libra.Common.LibraHardware.Oae.Calibration.TransducerCalibration(hardware);
			}
			else if (typeof(T) == typeof(ZALNERO.Common.GeneralHardware.OAE.IDpGramMeasurement))
			{
				return (T)(object)new DpGramMeasurement(hardware);
			}
			else if (typeof(T) == typeof(ZALNERO.Common.GeneralHardware.OAE.IDpIoMeasurement))
			{
				return (T)(object)new DpIoMeasurement(hardware);
			}

			return default(T);
		}
	}
}
