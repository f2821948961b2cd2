namespace ZALNERO.Common.GeneralHardware.Common
{
    /// <summary>A kind of transducer.</summary>
    public enum TransducerType
    {
        Undefined,
        OwaProbe,
    }
}
