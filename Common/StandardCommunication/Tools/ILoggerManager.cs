namespace ZALNERO.Common.StandardCommunication.Tools
{
    /// <summary>Switches the logging of the commands sent to the hardware.</summary>
    public interface ILoggerManager
    {
        bool EnableLogging { get; set; }
    }
}
