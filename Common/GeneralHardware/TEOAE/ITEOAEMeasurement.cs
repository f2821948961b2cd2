/*
 * TEOAE test contract: events for running data, test end, probe status, bulk data and bands,
 * settings for duration, level and pass bands, and activation calls.
 */
namespace ZALNERO.Common.GeneralHardware.TEOAE
{
    /// <summary>A TEOAE test.</summary>
    public interface ITEOAEMeasurement : IMeasurement
    {
        event OnTEDataReadyDelegate onTEDataReady;
        /// <summary>
        /// Resolves to the TEOAE OnEndTestDelegate that takes EndTestData, not the OAE delegate.
        /// </summary>
        event OnEndTestDelegate onTEEndTest;
        event OnTEOAEProbeDelegate onTEProbeStatus;
        event OnTEOAEBulkDataDelegate onTEBulkData;
        event OnTEBandDataDelegate onTEBandData;
        int TestDuration { get; set; }
        bool DurationAsSeconds { get; set; }
        int StimulusLevel { get; set; }
        int NoOfBandsToPass { get; set; }
        bool PassReferEnabled { get; set; }
        void Activate();
        void DeActivate();
        void AddbandCriteria(TEBandSettings set);
        bool ShallRunCavityCheck();
    }
}
