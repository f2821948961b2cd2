namespace ZALNERO.Common.GeneralHardware.OAE
{
    /// <summary>The noise level and the stimulus levels.</summary>
    public delegate void NoiseLevelDelegate(int level, int l1, int l2);
}
