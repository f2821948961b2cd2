using System;

namespace ZALNERO.Common.StandardCommunication
{
    /// <summary>The signal strength of a wireless link.</summary>
    public interface IPing
    {
        event Action<float> PingValueReciever;
    }
}
