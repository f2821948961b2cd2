namespace ZALNERO.Common.GeneralHardware.Impedance
{
    /// <summary>Where a stimulus is played.</summary>
    public enum OutputType
    {
        Probe,
        ShoulderBox,
    }
}
