namespace ZALNERO.Common.GeneralHardware.Impedance.Calibration
{
    /// <summary>A kind of impedance transducer.</summary>
    public enum TransducerType
    {
        Undefined,
        OwaProbe,
    }
}
