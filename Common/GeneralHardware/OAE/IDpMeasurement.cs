namespace ZALNERO.Common.GeneralHardware.OAE
{
    /// <summary>The settings, controls and events common to the DPOAE tests.</summary>
    public interface IDpMeasurement : IMeasurement
    {
        bool AutoStart { get; set; }
        bool ForcedStart { get; set; }
        bool AutomaticGainControl { get; set; }
        bool IsManualMode { get; set; }
        bool SaveRawDataToFile { get; set; }
        bool SimulationPass { get; set; }
        bool DisableMicrophoneCompensation { get; set; }
        double TargetPressure { get; set; }
        float ReliabilityToHardware { get; set; }
        bool HasRun { get; }
        bool EnablePassRefer { set; }
        bool RejectionLevelOff { set; }
        bool RunDescending { set; }
        bool RunInLoops { set; }
        bool UsePeakPressure { set; }
        bool UseSimpleView { set; }
        bool UseDualView { set; }
        int F2 { set; }
        int L1 { set; }
        int L1L2Relation { set; }
        int RejectionLevel { set; }
        int MinimumLevel { set; }
        int MaxTestPointTime { set; }
        int MaxTestTime { set; }
        int MinNumberOfPassedTestPoints { set; }
        int Tolerance { set; }
        double F2F1Ratio { set; }
        StabilityStopCriteria StabilityStopCriteria { set; }
        StopCondition StopCondition { set; }
        event BeginLevelAdjustmentDelegate BeginLevelAdjustment;
        event BeginMeasurementDelegate BeginMeasurement;
        event DataReadyDelegate DataReady;
        event EndLevelAdjustmentDelegate EndLevelAdjustment;
        event LevelExceededDelegate LevelExceeded;
        event UpdateTimeDelegate UpdateTime;
        event NoiseLevelDelegate NoiseLevelChanged;
        event OnEndTestDelegate EndTest;
        event ProbeStatusChangedDelegate ProbeStatusChanged;
        void ClearMeasurement();
        void GotoNextMeasurepoint();
        void ResetLevelExceeded();
        void DisengageTimer();
        void ContinueMeasurement();
        void DeleteMeasurePoints();
        void PauseMeasurement();
        void SkipPoint();
    }
}
