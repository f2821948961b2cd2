using ZALNERO.Common.GeneralHardware;
using ZALNERO.Libra.Common.LibraHardware;

namespace ZALNERO.SuiteCommon.SuiteLogic
{
    /// <summary>
    /// Creates the suite's instrument.
    /// </summary>
    public class HardwareCreator
    {
        /// <summary>
        /// Creates the Libra on its USB driver; there is no fall back to the simulated hardware.
        /// </summary>
        public IGeneralHardware CreateHardware()
        {
            return LibraHardwareCreator.CreateHardware();
        }
    }
}
