namespace ZALNERO.Common.GeneralHardware.OAE
{
    /// <summary>The level adjustment began.</summary>
    public delegate void BeginLevelAdjustmentDelegate();
}
