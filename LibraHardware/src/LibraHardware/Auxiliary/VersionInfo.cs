/*
 * Holds the hardware, firmware, MCU and DSP versions read from the device on connect, and serves
 * them by property or by name. Connect issues one GetVersions request and builds all four versions
 * from its reply; before that, every version is null.
 */
using System;
using System.Collections.Generic;
using ZALNERO.Common.GeneralHardware.Auxiliary;
using ZALNERO.Common.StandardCommunication;


namespace ZALNERO.Libra.Common.LibraHardware.Auxiliary
{
    internal class VersionInfo : IVersionInfo, IHardwareUser
    {
        private Version hardwareVersion;
        private Version firmwareVersion;
        private Version mcuVersion;
        private Version dspVersion;

        public VersionInfo()
        {
        } 

        public Version HardwareVersion
        {
            get
            {
                return hardwareVersion;
            }
        }

        public Version FirmwareVersion
        {
            get
            {
                return firmwareVersion;
            }
        }

        /// <summary>
        /// These names are the only keys ReadAdditionalVersion recognises; any other name, compared
        /// case-sensitively, yields null.
        /// </summary>
        public IEnumerable<string> AdditionalVersions
        {
            get
            {
                yield return "Hardware";
                yield return "Firmware";
                yield return "MCU";
                yield return "DSP";
            }
        }

        public Version ReadAdditionalVersion(string name)
        {
            switch (name)
            {
                case "Hardware":
                    return hardwareVersion;
                case "Firmware":
                    return firmwareVersion;
                case "MCU":
                    return mcuVersion;
                case "DSP":
                    return dspVersion;
                default:
                    return null;
            }
        }

        public void Connect(LibraHardware hardware)
        {
            Parameters parameters = new Parameters();
            hardware.SendCommand(Command.GetVersions, ref parameters, false);

            // Reply layout: four bytes (hardware major and minor, firmware major and minor), then
            // four ushorts (hardware build and revision, firmware build and revision). The reads
            // must keep this order.
            byte majorVersionHardware = parameters.Read<byte>();
            byte minorVersionHardware = parameters.Read<byte>();
            hardwareVersion = new Version(majorVersionHardware, minorVersionHardware);

            byte majorVersionFirmware = parameters.Read<byte>();
            byte minorVersionFirmware = parameters.Read<byte>();
            ushort buildHardware = parameters.Read<ushort>();
            ushort revisionHardware = parameters.Read<ushort>();
            ushort buildFirmware = parameters.Read<ushort>();
            ushort revisionFirmware = parameters.Read<ushort>();
            firmwareVersion = new Version(majorVersionHardware, majorVersionFirmware, minorVersionFirmware,
                Math.Max(buildHardware, buildFirmware));

            mcuVersion = new Version(majorVersionHardware, majorVersionFirmware, buildHardware, revisionHardware);
            dspVersion = new Version(majorVersionHardware, minorVersionFirmware, buildFirmware, revisionFirmware);
        }

        public void Disconnect(LibraHardware hardware)
        {
        }
    }
}
