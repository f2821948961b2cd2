using System.Diagnostics;

namespace ZALNERO.Common.StandardCommunication.Tools
{
    /// <summary>A logger that writes to the trace listeners.</summary>
    public static class TraceLogger
    {
        public static void LogAction(string text)
        {
            Trace.WriteLine(text);
        }
    }
}
