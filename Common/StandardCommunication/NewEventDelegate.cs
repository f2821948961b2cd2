using System.IO;

namespace ZALNERO.Common.StandardCommunication
{
    /// <summary>An event from the device, with its parameters and optional bulk data.</summary>
    public delegate void NewEventDelegate(ushort command, Parameters parameters, Stream data, int dataLength);
}
