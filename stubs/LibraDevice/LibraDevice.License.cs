// Stand-in for the Libra instrument: its licences (0x040E, 0x040F, 0x4003, 0x8003). It holds none and takes no
// key: every query answers "not licensed", every key is refused.

using ZALNERO.Common.StandardCommunication;

namespace ZALNERO.Common.UsbCommunication
{
    public sealed partial class LibraDevice
    {
        private void AddLicenseCommands()
        {
            handlers[0x040E] = (request, data, dataLength) => Reply(0);
            handlers[0x040F] = (request, data, dataLength) => Reply(0);
            handlers[0x4003] = (request, data, dataLength) => new Parameters();
            handlers[0x8003] = (request, data, dataLength) => Reply(0);
        }
    }
}
