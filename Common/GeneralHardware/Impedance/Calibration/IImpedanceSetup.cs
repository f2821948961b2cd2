namespace ZALNERO.Common.GeneralHardware.Impedance.Calibration
{
    /// <summary>The impedance transducer of each output.</summary>
    public interface IImpedanceSetup
    {
        TransducerType this[OutputTransducer output] { get; }
        void Apply(OutputTransducer output);
    }
}
