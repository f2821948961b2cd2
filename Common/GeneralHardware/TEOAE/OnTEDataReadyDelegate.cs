namespace ZALNERO.Common.GeneralHardware.TEOAE
{
    /// <summary>New running status.</summary>
    public delegate void OnTEDataReadyDelegate(RunningData data);
}
