using System.Threading;

namespace ZALNERO.Common.StandardCommunication
{
    /// <summary>Waits for a reply; returns false when the wait timed out.</summary>
    public delegate bool TimeoutHandlerDelegate(WaitHandle wait);
}
