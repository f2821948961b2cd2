/*
 * Creates TEOAE calibration objects for one hardware instance. CreateMeasurement returns a
 * TeoaeCalibration bound to the hardware given to the constructor when asked for
 * ITeoaeCalibration, and default(T) for any other type. GetInterface returns default(T) for every
 * type.
 */
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.TEOAE.Calibration;
using ZALNERO.Libra.Common.LibraHardware.TEOAE.Calibration;

namespace ZALNERO.Libra.Common.LibraHardware.TEOAE {
    /// <summary>
    ///     The hardware's TEOAE Calibration functionality factory
    /// </summary>
    internal class MeasurementFactory : IMeasurementFactory {
        private readonly GenericHardware hardware;

        /// <summary>
        ///     Ctor
        /// </summary>
        /// <param name="hardware">Owner Hardware</param>
        public MeasurementFactory(GenericHardware hardware) {
            this.hardware = hardware;
        }

        /// <summary>
        /// <see>
        ///     <cref>IMeasurementFactory.GetInterface</cref>
        /// </see>
        /// </summary>
        public T GetInterface<T>() {
            return default(T);
        }

        public T CreateMeasurement<T>() {
            
            // teoae
            if (typeof(T) == typeof(ITeoaeCalibration)) {
                // A new calibration object is created on each call.
                return (T)(object)new TeoaeCalibration(hardware);
            }

            return default(T);
        }
    }
}
