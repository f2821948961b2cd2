/*
 * Loads generated images into the first device's upgraders and checks the version each reads back.
 * VersionHelper builds the expected version from the device number, version and date that
 * FirmwareImages writes into the file.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using ZALNERO.Common.CommonTools.VersionTools;
using ZALNERO.Common.FirmwareUpdate.Interfaces;
using ZALNERO.Common.FirmwareUpdate.Libra;
using static Tests.Firmware.FirmwareImages;

namespace Tests.Firmware
{
    [Collection("LibraDevice")]
    public class LoadTests
    {
        [Fact]
        public void McuLoadReadsTheVersionInAHexImage()
        {
            IHardware hardware = LibraHardware.FindDevices().First();

            hardware.McuUpgrade.Load(Hex(Block(0, McuMain())), null);

            // McuMain writes device 2 and version 07, which give the expected (2, 7, Date).
            Assert.Equal(VersionHelper.GetVersionFromFirmware(2, 7, Date), hardware.McuUpgrade.FileFirmwareVersion);
        }

        [Fact]
        public void DspLoadRejectsAnotherCodeTypeKeepingNothingOfItAndReadsTheVersionOfItsOwn()
        {
            // Index 1 of DspUpgrade accepts code type 0x303 and rejects 0x302.
            IFirmwareUpgrade dpoae = LibraHardware.FindDevices().First().DspUpgrade[1];

            // A rejected load throws FormatException and leaves no file version and no changed
            // size behind.
            Assert.Throws<FormatException>(() => dpoae.Load(new MemoryStream(Ldr(0x302, 4, Date)), null));
            Assert.Null(dpoae.FileFirmwareVersion);
            Assert.Equal(0, dpoae.CalculateChangedSize());
            dpoae.Load(new MemoryStream(Ldr(0x303, 4, Date)), null);

            Assert.Equal(VersionHelper.GetVersionFromFirmware(2, 4, Date), dpoae.FileFirmwareVersion);
        }
    }
}
