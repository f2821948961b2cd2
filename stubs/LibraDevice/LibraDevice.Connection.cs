// Stand-in for the Libra instrument: who controls the unit (command 0x0403).

using ZALNERO.Common.StandardCommunication;

namespace ZALNERO.Common.UsbCommunication
{
    public sealed partial class LibraDevice
    {
        /// <summary>The connection type last set: 0 the unit itself, 2 the PC.</summary>
        public ushort PcConnection { get; private set; }

        private void AddConnectionCommands()
        {
            handlers[0x0403] = (request, data, dataLength) =>
            {
                PcConnection = request.ReadUInt16();
                return new Parameters();
            };
        }
    }
}
