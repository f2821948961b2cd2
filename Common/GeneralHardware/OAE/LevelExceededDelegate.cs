namespace ZALNERO.Common.GeneralHardware.OAE
{
    /// <summary>A level was exceeded.</summary>
    public delegate void LevelExceededDelegate();
}
