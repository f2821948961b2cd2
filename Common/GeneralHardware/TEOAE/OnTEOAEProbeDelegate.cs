namespace ZALNERO.Common.GeneralHardware.TEOAE
{
    /// <summary>The probe status changed during a TEOAE test.</summary>
    public delegate void OnTEOAEProbeDelegate(TEProbeStatus status);
}
