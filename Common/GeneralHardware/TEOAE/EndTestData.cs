/*
 * Value type holding a finished TEOAE test's result: pass status, stimulus measures, sweep counts
 * and response figures.
 */
namespace ZALNERO.Common.GeneralHardware.TEOAE
{
    /// <summary>The result of a TEOAE test.</summary>
    public struct EndTestData
    {
        /// <summary>
        /// HardwarePassStatus is backed by ushort, with 0 as Refer and 1 as Pass, so a default
        /// struct reads Refer.
        /// </summary>
        public HardwarePassStatus passresult;
        public int stimFFTCorr;
        public int stimStability;
        public int stimType;
        public int stimAvgLevel;
        public int acceptedSweeps;
        public int rejectedSweeps;
        public int reproducability;
        public double totalOAEResponse;
        public double ABMean;
        public double ABDiff;
        public int fmp;
    }
}
