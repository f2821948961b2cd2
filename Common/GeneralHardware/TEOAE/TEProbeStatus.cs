using System;

namespace ZALNERO.Common.GeneralHardware.TEOAE
{
    /// <summary>The probe status bits the device reports during a TEOAE test.</summary>
    [Flags]
    public enum TEProbeStatus
    {
        Error = 0,
        OutOfEarReady = 1 << 3,
        NotConnected = 1 << 14,
    }
}
