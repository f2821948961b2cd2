using ZALNERO.Common.StandardCommunication;

namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>The hardware's communication was replaced.</summary>
    public delegate void CommunicationChangedDelegate(IStandardCommunication communication);
}
