/*
 * Pass criteria for one TEOAE band, passed to ITEOAEMeasurement.AddbandCriteria: band number,
 * nominal and exact frequency edges, centre frequency, SNR and mandatory flag.
 */
namespace ZALNERO.Common.GeneralHardware.TEOAE
{
    /// <summary>The pass criteria of one TEOAE band.</summary>
    public class TEBandSettings
    {
        public int bandNumber;
        public int startFreq;
        public int stopFreq;
        public bool mandatory;
        public int SNR;
        public int exactStartFreq;
        public int exactStopFreq;
        public int centerFreq;
    }
}
