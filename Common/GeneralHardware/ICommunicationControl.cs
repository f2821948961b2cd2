using ZALNERO.Common.StandardCommunication;

namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>Access to the hardware's communication.</summary>
    public interface ICommunicationControl
    {
        IStandardCommunication Communication { get; set; }
    }
}
