/*
 * Lists the probe states reported through ProbeStatusDelegate and the monitor's ProbeStatus
 * property. default(ProbeStatus) is None, since it is numbered zero.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    /// <summary>The status of the probe.</summary>
    public enum ProbeStatus
    {
        None,
        Initializing,
        NotSupported,
        Error,
        Blocked,
        InEar,
        Testing,
        Leaking,
        EarWax,
        Noisy,
        StimulusLevelExceeded,
        Off,
        NotConnected,
        ProbeOk,
        ProbeConnected,
    }
}
