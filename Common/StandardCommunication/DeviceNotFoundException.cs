using System;

namespace ZALNERO.Common.StandardCommunication
{
    /// <summary>No device with the requested product id or serial is connected.</summary>
    public class DeviceNotFoundException : Exception
    {
        public DeviceNotFoundException() : base("Device not found.") { }
        public DeviceNotFoundException(string message) : base(message) { }
    }
}
