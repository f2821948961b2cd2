namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    /// <summary>The pure-tone test of the hardware.</summary>
    public interface IPuretoneTest
    {
    }
}
