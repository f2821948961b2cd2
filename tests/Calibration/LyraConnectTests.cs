using Xunit;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Libra.Common.LibraHardware;

namespace Tests.Calibration
{
    /// <summary>The Lyra calibration program (003, WPF, not run here) connects the Libra the way its main page does.</summary>
    [Collection("LibraDevice")]
    public class LyraConnectTests
    {
        [Fact]
        public void MainPageConnectsAnyLibraWithSerialMinusOne()
        {
            IGeneralHardware hardware = LibraHardwareCreator.CreateHardware();
            try
            {
                Assert.True(hardware.Connect(-1));
                Assert.True(hardware.Connected);
            }
            finally
            {
                hardware.Disconnect();
            }
        }
    }
}
