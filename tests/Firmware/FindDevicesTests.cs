/*
 * Checks that enumerating devices finds exactly one, the shared device instance, and that it
 * reports that instance's serial, hardware version and firmware version. Afterwards the device's
 * PcConnection must read 0.
 */
using System;
using System.Linq;
using Xunit;
using ZALNERO.Common.FirmwareUpdate.Interfaces;
using ZALNERO.Common.FirmwareUpdate.Libra;
using ZALNERO.Common.UsbCommunication;

namespace Tests.Firmware
{
    /// <summary>
    /// Classes in this named collection run one at a time, since they all use the single shared
    /// device instance.
    /// </summary>
    [Collection("LibraDevice")]
    public class FindDevicesTests
    {
        [Fact]
        public void FindDevicesListsTheDeviceWithItsVersionsAndHandsControlBack()
        {
            LibraDevice device = LibraDevice.Instance;
            IHardware hardware = LibraHardware.FindDevices().Single();

            Assert.True(hardware.Detected);
            Assert.Equal(device.Serial, hardware.HardwareInformation.Serial);
            Assert.Equal(new Version(device.HardwareMajor, device.HardwareMinor), hardware.HardwareInformation.HardwareVersion);
            // The expected firmware version combines the hardware major version with the MCU and
            // DSP versions.
            Assert.Equal(new Version(device.HardwareMajor, device.McuVersion, device.DspVersion), hardware.HardwareFirmwareVersion);
            Assert.Equal(0, device.PcConnection);
        }
    }
}
