namespace ZALNERO.Common.GeneralHardware.OAE
{
    /// <summary>The DPOAE specifications of the hardware.</summary>
    public interface IDPSpecs
    {
        int FFTlength { get; }
        int MaxLevel { get; }
        double BinWidth { get; }
        int GetMaximal(int frequency, int channel);
    }
}
