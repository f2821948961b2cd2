using ZALNERO.Common.GeneralHardware.Auxiliary;

namespace ZALNERO.Common.GeneralHardware.OAE
{
    /// <summary>The probe status changed.</summary>
    public delegate void ProbeStatusChangedDelegate(ProbeStatus status);
}
