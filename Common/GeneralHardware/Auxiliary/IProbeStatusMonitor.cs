/*
 * Watches the probe and shoulder box between Start and Stop, and IsRunning tells which state it is
 * in. Status changes and new spectra of both probe channels arrive through the three events, and
 * the current probe status can also be read.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    /// <summary>Watches the probe and shoulder box and reports their status.</summary>
    public interface IProbeStatusMonitor
    {
        event ProbeDataReadyDelegate ProbeDataReady;
        event ProbeStatusDelegate ProbeStatusEvent;
        event ShoulderBoxStatusDelegate ShoulderBoxStatusEvent;
        bool IsRunning { get; }
        ProbeStatusType Type { get; set; }
        bool ProbeConnected { get; }
        bool ShoulderBoxConnected { get; }
        int Frequency { get; set; }
        double Level { get; set; }
        ProbeStatus ProbeStatus { get; }
        void Start();
        void Stop();
    }
}
