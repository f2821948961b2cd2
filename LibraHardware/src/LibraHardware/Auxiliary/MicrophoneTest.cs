namespace ZALNERO.Libra.Common.LibraHardware.Auxiliary
{
    using ZALNERO.Common.GeneralHardware.Auxiliary;

    /// <summary>
    /// The microphone test of the Libra.
    /// </summary>
    internal class MicrophoneTest : IMicrophoneTest
    {
        public MicrophoneTest(LibraHardware hardware)
        {
        }
    }
}
