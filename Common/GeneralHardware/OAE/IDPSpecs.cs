namespace ZALNERO.Common.GeneralHardware.OAE
{
    /// <summary>The DPOAE specifications of the hardware.</summary>
    public interface IDPSpecs
    {
        int SamplingFrequency { get; }
        int FFTlength { get; }
        int FFTlengthProbeCheck { get; }
        int MinFrequency { get; }
        int MaxFrequency { get; }
        int MinLevel { get; }
        int MaxLevel { get; }
        int MaximumMeasurementPoints { get; }
        double BinWidth { get; }
        int GetMaximal(int frequency, int channel);
        int[] GetMaximals(int channel);
    }
}
