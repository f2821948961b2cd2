namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    /// <summary>The probe status changed.</summary>
    public delegate void ProbeStatusDelegate(ProbeStatus status);
}
