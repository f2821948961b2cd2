namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>The connection was established.</summary>
    public delegate void ConnectionEstablishedDelegate();
}
