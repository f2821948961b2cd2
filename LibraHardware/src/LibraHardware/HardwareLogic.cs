/*
 * Creates a USB communication object for the given product id, passing false as its second
 * argument.
 */
namespace ZALNERO.Libra.Common.LibraHardware
{
	using ZALNERO.Common.StandardCommunication;
	using ZALNERO.Common.UsbCommunication;

	internal static class HardwareLogic
	{
		internal static IStandardCommunication CreateUsbHardware(int pid)
        {
            return new UsbCommunication(pid, false);
        }
    }
}
