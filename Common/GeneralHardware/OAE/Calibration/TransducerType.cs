namespace ZALNERO.Common.GeneralHardware.OAE.Calibration
{
    /// <summary>A kind of DPOAE transducer.</summary>
    public enum TransducerType
    {
        Undefined,
        OwaProbe,
    }
}
