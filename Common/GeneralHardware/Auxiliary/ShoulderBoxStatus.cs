namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    /// <summary>The status of the shoulder box.</summary>
    public enum ShoulderBoxStatus
    {
        Unknown,
        Connected,
        NotConnected,
    }
}
