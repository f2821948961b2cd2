namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    /// <summary>The microphone test of the hardware.</summary>
    public interface IMicrophoneTest
    {
    }
}
