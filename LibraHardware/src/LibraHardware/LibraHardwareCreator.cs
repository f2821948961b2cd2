using ZALNERO.Common.GeneralHardware;
using ZALNERO.Libra.Common.Simulated;

namespace ZALNERO.Libra.Common.LibraHardware {
    /// <summary>
    /// Libra hardware creation
    /// </summary>
    public static class LibraHardwareCreator {
        /// <summary> Product id</summary>
        public const int LibraPid = 0x15;

        /// <summary>
        ///     Factory static method - same usage as a ctor
        /// </summary>
        /// <param name="pid">The hardware USB product id</param>
        /// <returns>An IGeneralHardware interface for the instance</returns>
        public static IGeneralHardware CreateHardware(int pid = LibraPid) {
            // Does not throw when the USB driver fails to load; the instance then cannot connect.
            return new LibraHardware(pid);
        }

        /// <summary>
        ///     Factory static method - same usage as a ctor
        /// </summary>
        /// <returns>An IGeneralHardware interface for the instance</returns>
        public static IGeneralHardware CreateSimulatedHardware() {
            // Returns hardware that needs no device attached.
            return new SimulatedHardware();
        }
    }
}
