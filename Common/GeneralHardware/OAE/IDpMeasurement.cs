/*
 * Shared DPOAE test contract: stimulus and timing settings, pause, continue and skip controls, and
 * events for point data, elapsed time and the end of the test.
 */
namespace ZALNERO.Common.GeneralHardware.OAE
{
    /// <summary>The settings, controls and events common to the DPOAE tests.</summary>
    public interface IDpMeasurement : IMeasurement
    {
        bool ForcedStart { get; set; }
        bool SimulationPass { get; set; }
        /// <summary>
        /// Write-only, like the settings below it, so callers cannot read these values back.
        /// </summary>
        int F2 { set; }
        int L1 { set; }
        int L1L2Relation { set; }
        int MaxTestPointTime { set; }
        int MaxTestTime { set; }
        double F2F1Ratio { set; }
        StopCondition StopCondition { set; }
        event DataReadyDelegate DataReady;
        event UpdateTimeDelegate UpdateTime;
        event OnEndTestDelegate EndTest;
        void ContinueMeasurement();
        void PauseMeasurement();
        void SkipPoint();
    }
}
