namespace ZALNERO.Common.StandardCommunication
{
    /// <summary>A real-time event from the device, delivered with its raw bytes.</summary>
    public delegate void NewRealtimeEventDelegate(ushort command, byte[] data);
}
