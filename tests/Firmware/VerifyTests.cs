/*
 * Checks that loading a hex image counts as changed only the blocks whose contents differ from the
 * device. The image has a main block and two external blocks. At first all three count and Verify
 * fails. After Send only the main block still counts and Verify passes. Flipping one byte of the
 * second block makes it count again.
 */
using Xunit;
using ZALNERO.Common.FirmwareUpdate.Libra;
using ZALNERO.Common.StandardCommunication;
using static Tests.Firmware.FirmwareImages;

namespace Tests.Firmware
{
    [Collection("LibraDevice")]
    public class VerifyTests
    {
        [Fact]
        public void OnlyExternalRegionsWhoseCrcDiffersFromTheDeviceAreCountedAndSent()
        {
            IStandardCommunication link = CommunicationFactory.CreateUsbCommunication(0x15, "");
            Assert.True(link.Connect(0));
            var mcu = new McuCodeUpgrade(link);
            byte[] main = McuMain(), first = RandomBytes(24), second = RandomBytes(40);

            // Only two of the four external regions are in the file.
            mcu.Load(Hex(Block(0, main), Block(0x8000_0000, first), Block(0x8020_0000, second)), null);
            Assert.Equal(main.Length + first.Length + second.Length, mcu.CalculateChangedSize());
            Assert.False(mcu.Verify());

            mcu.Send();
            Assert.Equal(main.Length, mcu.CalculateChangedSize());
            Assert.True(mcu.Verify());

            // XOR with 0xFF flips every bit of one byte, so on reload the second block counts
            // again beside the main block (main.Length + 40), while the unchanged first block
            // stays out.
            second[20] ^= 0xFF;
            mcu.Load(Hex(Block(0, main), Block(0x8000_0000, first), Block(0x8020_0000, second)), null);
            Assert.Equal(main.Length + second.Length, mcu.CalculateChangedSize());
            link.Disconnect();
        }
    }
}
