namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>The connection was lost unexpectedly.</summary>
    public delegate void ConnectionLostDelegate();
}
