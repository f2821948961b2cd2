/*
 * Loads images into the upgraders, calls Send, and then reads the shared device's memory through
 * ReadFirmware to check what was written. The first fact loads a two-block HEX image and DSP files
 * in slots 0 and 2, checks each written region, and checks the versions that a fresh enumeration
 * reports. The other two facts cover a raw binary MCU image and a Send with nothing loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using ZALNERO.Common.FirmwareUpdate.Interfaces;
using ZALNERO.Common.FirmwareUpdate.Libra;
using ZALNERO.Common.UsbCommunication;
using static Tests.Firmware.FirmwareImages;

namespace Tests.Firmware
{
    [Collection("LibraDevice")]
    public class SendTests
    {
        [Fact]
        public void SendWritesTheImagesAndTheVersionRecordAndReportsProgressToOne()
        {
            LibraDevice device = LibraDevice.Instance;
            var hardware = (LibraHardware)LibraHardware.FindDevices().First();
            byte[] main = McuMain(), region = RandomBytes(40);
            // Slot 0 gets code type 0x302 and slot 2 gets 0x305, whose date is a day later so the
            // two versions differ.
            byte[] calib = Ldr(0x302, 3, Date), teoae = Ldr(0x305, 5, Date.AddDays(1));
            // The second block puts 40 bytes at 0x8030_0000.
            hardware.McuUpgrade.Load(Hex(Block(0, main), Block(0x8030_0000, region)), null);
            hardware.DspUpgrade[0].Load(new MemoryStream(calib), null);
            hardware.DspUpgrade[2].Load(new MemoryStream(teoae), null);
            var progress = new List<double>();
            // The lock protects the list in case progress is reported from another thread.
            hardware.ProgressChanged += value => { lock (progress) progress.Add(value); };

            hardware.Send();

            Assert.Equal(1, progress.Max(), 6);
            // Each DSP region is read back with 8 extra leading bytes, and everything after them
            // must equal the loaded file.
            Assert.Equal(calib, device.ReadFirmware(5, 0, calib.Length + 8).Skip(8));
            Assert.Equal(teoae, device.ReadFirmware(7, 0, teoae.Length + 8).Skip(8));
            // The block loaded at 0x8030_0000 is read back at 0x30_0000.
            byte[] external = device.ReadFirmware(12, 0x30_0000, region.Length);
            Assert.Equal(region.Skip(8), external.Skip(8));
            // The first four bytes of the region hold its length minus 8, which is 32 here, and
            // the bytes from offset 8 on must equal the source.
            Assert.Equal(region.Length - 8, BitConverter.ToInt32(external, 0));
            byte[] internalImage = device.ReadFirmware(2, 0, main.Length);
            // Send stamps 0x15 at offset 258, and the identification text from 336 on must stay as
            // loaded.
            Assert.Equal(0x15, BitConverter.ToUInt16(internalImage, 258));
            Assert.Equal(main.Skip(336), internalImage.Skip(336));

            // A fresh enumeration reads its versions from the device, so it shows what Send wrote.
            var again = (LibraHardware)LibraHardware.FindDevices().First();
            Version mcu = hardware.McuUpgrade.FileFirmwareVersion, dsp = hardware.DspUpgrade[2].FileFirmwareVersion;
            // The major version comes from the hardware, the minor is the image's 7, and the build
            // and revision come from the loaded file's version.
            Assert.Equal(new Version(device.HardwareMajor, 7, mcu.Build, mcu.Revision), again.HardwareMcuVersion);
            Assert.Equal(new Version(device.HardwareMajor, 5, dsp.Build, dsp.Revision), again.DspUpgrade[2].HardwareFirmwareVersion);
        }

        [Fact]
        public void SendProgramsABinaryMcuImageAsLoaded()
        {
            LibraDevice device = LibraDevice.Instance;
            IHardware hardware = LibraHardware.FindDevices().First();
            byte[] image = RandomBytes(1000);
            image[0] = 0xFF;
            // The identification block at 256 already holds the unit's PID (0x15), which Send stamps.
            image[258] = 0x15;
            image[259] = 0;
            // The bytes are loaded as a raw image, not as HEX text.
            hardware.McuUpgrade.Load(new MemoryStream(image), null);

            hardware.Send();

            // Because the image already holds the stamped bytes, the written image must match the
            // loaded one byte for byte.
            Assert.Equal(image, device.ReadFirmware(2, 0, image.Length));
        }

        [Fact]
        public void SendWithNothingLoadedReportsNoProgress()
        {
            IHardware hardware = LibraHardware.FindDevices().First();
            var progress = new List<double>();
            hardware.ProgressChanged += progress.Add;

            hardware.Send();

            // Assert.All also passes on an empty list, so the fact accepts either no progress
            // reports or only zeros.
            Assert.All(progress, value => Assert.Equal(0, value));
        }
    }
}
