/*
 * A class rather than a struct, so every handler of OnTEDataReadyDelegate gets the same instance.
 * It holds a TEOAE test's running noise, overload, reproducibility, time, sweeps, pressure,
 * stability, stimulus level and response figures.
 */
namespace ZALNERO.Common.GeneralHardware.TEOAE
{
    /// <summary>The running status of a TEOAE test.</summary>
    public class RunningData
    {
        public int noiselevel;
        public bool overload;
        public int waverepro;
        public int fmp;
        public double time;
        public int accepted;
        public int rejected;
        public int peakPressure;
        public int stabilityPCT;
        public double stabilityStart;
        public double stimLevel;
        public double totalOAEResponse;
        public double ABMean;
        public int okSweepPCT;
        public double ABDiff;
    }
}
