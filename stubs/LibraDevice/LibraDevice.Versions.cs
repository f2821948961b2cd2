// Stand-in for the Libra instrument: its versions (command 0x0800) and the version/date record (command 0x0408).

using ZALNERO.Common.StandardCommunication;

namespace ZALNERO.Common.UsbCommunication
{
    public sealed partial class LibraDevice
    {
        /// <summary>Flags of the version record: which of its parts are to be kept.</summary>
        private const ushort HardwareVersionFlag = 0x1, McuVersionFlag = 0x2, DspVersionFlag = 0x4;

        public byte HardwareMajor { get; private set; } = 1;
        public byte HardwareMinor { get; private set; }

        /// <summary>Minor version of the MCU firmware (the firmware major of the version reply).</summary>
        public byte McuVersion { get; private set; } = 1;

        /// <summary>Highest minor version of the DSP codes (the firmware minor of the version reply).</summary>
        public byte DspVersion { get; private set; }

        public ushort McuDate { get; private set; }
        public ushort McuTime { get; private set; }
        public ushort DspDate { get; private set; }
        public ushort DspTime { get; private set; }

        private void AddVersionCommands()
        {
            handlers[0x0800] = (request, data, dataLength) =>
            {
                var reply = new Parameters();
                reply.Write(HardwareMajor);
                reply.Write(HardwareMinor);
                reply.Write(McuVersion);
                reply.Write(DspVersion);
                reply.Write(McuDate);
                reply.Write(McuTime);
                reply.Write(DspDate);
                reply.Write(DspTime);
                return reply;
            };
            handlers[0x0408] = (request, data, dataLength) =>
            {
                ushort flags = request.ReadUInt16();
                byte hardwareMajor = request.ReadByte(), hardwareMinor = request.ReadByte();
                byte mcuVersion = request.ReadByte(), dspVersion = request.ReadByte();
                ushort mcuDate = request.ReadUInt16(), mcuTime = request.ReadUInt16();
                ushort dspDate = request.ReadUInt16(), dspTime = request.ReadUInt16();
                if ((flags & HardwareVersionFlag) != 0)
                {
                    HardwareMajor = hardwareMajor;
                    HardwareMinor = hardwareMinor;
                }
                if ((flags & McuVersionFlag) != 0)
                {
                    McuVersion = mcuVersion;
                    McuDate = mcuDate;
                    McuTime = mcuTime;
                }
                if ((flags & DspVersionFlag) != 0)
                {
                    DspVersion = dspVersion;
                    DspDate = dspDate;
                    DspTime = dspTime;
                }
                return new Parameters();
            };
        }
    }
}
