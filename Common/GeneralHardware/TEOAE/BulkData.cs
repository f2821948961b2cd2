/*
 * Value type holding a TEOAE test's raw data: short header fields for lengths, rates and sample
 * counts, then double arrays for the spike, the A and B buffers and the spectra.
 */
namespace ZALNERO.Common.GeneralHardware.TEOAE
{
    /// <summary>The buffers and spectra of a TEOAE test.</summary>
    public struct BulkData
    {
        public short lsbLength;
        public short msbLength;
        public short samplingRate;
        public short spikeSampCount;
        public short T0ABbufStart;
        public short abBufSampRate;
        public short abBufSampCount;
        public short fFTsizeSpike;
        public short fFTsizeSignalNoise;
        public short iD;
        public short version;
        /// <summary>
        /// Copying the struct copies these array references, so the copies share the same arrays.
        /// </summary>
        public double[] spikeTime;
        public double[] aBuffer;
        public double[] bBuffer;
        public double[] movingSpike;
        public double[] noiseList;
        public double[] oaeList;
    }
}
