// Stand-in for the USB driver library's factory: it hands out links to the stand-in Libra (LibraDevice).

namespace ZALNERO.Common.StandardCommunication
{
    /// <summary>Creates links to instruments.</summary>
    public static class CommunicationFactory
    {
        /// <summary>A USB link to the instruments with <paramref name="productId"/>; the PID file is not used here.</summary>
        public static IStandardCommunication CreateUsbCommunication(int productId, string pidFile)
        {
            return new UsbCommunication.UsbCommunication(productId, false);
        }
    }
}
