namespace ZALNERO.Common.GeneralHardware.Impedance
{
    /// <summary>The maximal level of one stimulus.</summary>
    public interface IMaximalInfo
    {
        int Frequency { get; }
        SignalType SignalType { get; }
        int MaxLevel { get; }
    }
}
