namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>The DSP program a measurement needs.</summary>
    public enum MeasurementGroup
    {
        NullGroup,
        OAE,
        TEOAE,
    }
}
