namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    /// <summary>New spectra of both probe channels.</summary>
    public delegate void ProbeDataReadyDelegate(double[] ch1, double[] ch2);
}
