namespace ZALNERO.Common.GeneralHardware.OAE
{
    /// <summary>The settings, controls and events common to the DPOAE tests.</summary>
    public interface IDpMeasurement : IMeasurement
    {
        bool ForcedStart { get; set; }
        bool SaveRawDataToFile { get; set; }
        bool SimulationPass { get; set; }
        bool DisableMicrophoneCompensation { get; set; }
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
        StopCondition StopCondition { set; }
        event BeginMeasurementDelegate BeginMeasurement;
        event DataReadyDelegate DataReady;
        event UpdateTimeDelegate UpdateTime;
        event NoiseLevelDelegate NoiseLevelChanged;
        event OnEndTestDelegate EndTest;
        event ProbeStatusChangedDelegate ProbeStatusChanged;
        void ContinueMeasurement();
        void PauseMeasurement();
        void SkipPoint();
    }
}
