using ZALNERO.Common.GeneralHardware.OAE;
namespace ZALNERO.Libra.Common.LibraHardware.Oae
{
    /// <summary>
    /// Class <c>DPSpecs</c>
    /// Class implements specifications for the LIBRA-DP runtime specifications, 
    /// calculation and checking of parameters and values for both DPGram and DPIO.
    /// </summary>
    internal class DPSpecs : IDPSpecs
    {
        public int SamplingFrequency { get; } = 22050;

        public int FFTlength { get; } = 4096;

        public int FFTlengthProbeCheck { get; } = 1024;

        public int MinFrequency { get; } = 500;

        public int MaxFrequency { get; } = 10000;

        public int MinLevel { get; } = 30;

        public int MaxLevel { get; } = 70;

        /// <summary>
        /// Close to SamplingFrequency / FFTlength: 22050 / 4096 ≈ 5.3833 Hz.
        /// </summary>
        public double BinWidth { get; } = 5.383299827575684;

        /// <summary>
        /// Maximum number of test points
        /// </summary>
        public int MaximumMeasurementPoints { get; } = 31;

        /// <summary>
        /// Both channel arrays line up index by index with maximalFrequencies and must keep its
        /// length of 12.
        /// </summary>
        readonly int[] channel1Maximals = { 65, 80, 80, 80, 80, 80, 80, 80, 80, 75, 65, 65 };

        readonly int[] channel2Maximals = { 65, 80, 80, 80, 80, 80, 80, 80, 80, 75, 65, 65 };

        readonly int[] maximalFrequencies = { 125, 250, 500, 750, 1000, 1500, 2000, 3000, 4000, 6000, 8000, 10000 };

        /// <summary>
        /// Retrieves the maximal value (in dB) for a specific frequency and channel number.
        /// All values in dB, so this should be dB HL.
        /// </summary>
        /// <param name="frequency"></param>
        /// <param name="channel"></param>
        /// <returns></returns>
        public int GetMaximal(int frequency, int channel)
        {
            // Returns the entry for the last table frequency at or below the input. Example:
            // 1000 uses the 1000 entry (80), 10000 uses the 10000 entry (65), and 1200 uses the
            // 1000 entry. Any channel other than 1 uses channel 2.
            int maximal = 0;
            int size = maximalFrequencies.Length;

            if (frequency < 125 || frequency > 10000)
            {
                return maximal;
            }

            for (int i = 0; i < size; i++)
            {
                if (frequency >= maximalFrequencies[i])
                {
                    maximal = channel == 1 ? channel1Maximals[i] : channel2Maximals[i];
                }
            }
            return maximal;
        }

        /// <summary>
        /// Gets all the maximal levels for the current channel.
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        public int[] GetMaximals(int channel)
        {
            // Returns the internal array itself, so a caller that changes it also changes what
            // GetMaximal returns.
            return channel == 1 ? channel1Maximals : channel2Maximals;
        }
    }
}
