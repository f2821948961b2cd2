using System.IO;

namespace ZALNERO.Common.StandardCommunication
{
    /// <summary>An event that has no receiver; returns true when it was handled.</summary>
    public delegate bool UnknownEventDelegate(ushort command, ref Parameters parameters, Stream data, int dataLength);
}
