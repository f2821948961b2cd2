// Stand-in for the Eclipse instrument driver's factory (EclipseHardware.EclipseHardwareFactory), which the real
// driver ships; it creates the stand-in device of this folder.
namespace EclipseHardware
{
    using ZALNERO.Common.GeneralHardware;

    /// <summary>
    /// Creates the Eclipse hardware for a USB product id.
    /// </summary>
    public static class EclipseHardwareFactory
    {
        /// <summary>
        /// Creates the hardware for the product id (the Eclipse has product id 2).
        /// </summary>
        public static IGeneralHardware CreateHardware(int productId)
        {
            return new EclipseDevice(productId);
        }
    }
}
