namespace ZALNERO.Common.StandardCommunication
{
    /// <summary>The device was unplugged.</summary>
    public delegate void SurpriseRemovedDelegate();
}
