namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>An ear; the values go to the device.</summary>
    public enum Ear
    {
        Left = 1,
        Right = 2,
    }
}
