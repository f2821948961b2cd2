namespace ZALNERO.Common.GeneralHardware.OAE
{
    /// <summary>The test time changed.</summary>
    public delegate void UpdateTimeDelegate(int time);
}
