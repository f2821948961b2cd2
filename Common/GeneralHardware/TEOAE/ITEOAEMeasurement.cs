using System.Collections.Generic;

namespace ZALNERO.Common.GeneralHardware.TEOAE
{
    /// <summary>A TEOAE test.</summary>
    public interface ITEOAEMeasurement : IMeasurement
    {
        event OnTEDataReadyDelegate onTEDataReady;
        event OnEndTestDelegate onTEEndTest;
        event OnTEOAEProbeDelegate onTEProbeStatus;
        event OnTEOAEBulkDataDelegate onTEBulkData;
        event OnTEBandDataDelegate onTEBandData;
        double RecordingWindowsStart { get; set; }
        double RecordingWindowsEnd { get; set; }
        int MeasurementID { get; set; }
        StimulusType StimulusType { get; set; }
        int StimulusTolerance { get; set; }
        int Fmp { get; set; }
        int WaveReproducability { get; set; }
        double WaveReproducabilityStart { get; set; }
        double WaveReproducabilityEnd { get; set; }
        bool AmbPressure { get; set; }
        int TestDuration { get; set; }
        bool DurationAsSeconds { get; set; }
        int StimulusLevel { get; set; }
        int NoOfBandsToPass { get; set; }
        int Pressure { get; set; }
        int PressureTolerance { get; set; }
        int MinSweepCount { get; set; }
        ViewMode TEView { get; set; }
        bool PassReferEnabled { get; set; }
        bool StopCriteriaEnabled { get; set; }
        int MinTotalOAE { get; set; }
        int MinOAE { get; set; }
        MaskingSignal Masking { get; set; }
        int HiPassFilter { get; set; }
        bool ShowSNROnBar { get; set; }
        Ear EarSide { get; set; }
        int FFTSize { get; }
        int SamplingRate { get; }
        int MaxNoiseLevel { get; set; }
        bool ForcedStart { get; set; }
        void Extend();
        void Pause();
        void Resume();
        void Activate();
        void DeActivate();
        void AddbandCriteria(TEBandSettings set);
        bool ShallRunCavityCheck();
        void Disconnect();
    }
}
