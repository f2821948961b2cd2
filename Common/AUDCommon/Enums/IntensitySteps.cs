namespace ZALNERO.AUD.AUDCommon.Enums
{
    /// <summary>
    /// Step size of an intensity change.
    /// </summary>
    public enum IntensitySteps
    {
        _1_dB
    }
}
