/*
 * Runs a DP-gram at four fixed F2 frequencies each time Start is clicked, listing one row per
 * frequency and rewriting that row when the instrument reports data for it. Each Start builds a
 * new measurement through the factory, sets its levels and timing, adds the points, attaches the
 * handlers and only then starts it. Reports are handed to OnUiThread so the list changes only on
 * the page's thread. OnEndTest detaches both handlers and adds a final status row.
 */
using System;
using System.Windows.Forms;
using SELDAVEX.Common.DatabaseInterface;
using ZALNERO.Common.GeneralHardware.OAE;
using ZALNERO.SuiteCommon.SuiteCommonLibrary.Interfaces;

namespace ZALNERO.Libra.Suite.UI
{
    /// <summary>
    /// The DPOAE module's page: a DP-gram over the default points, with Start/Stop; each point's
    /// result is listed as it arrives.
    /// </summary>
    public class DpGramPage : ModulePage
    {
        /// <summary>
        /// The F2 frequencies (Hz) of the default DP-gram.
        /// </summary>
        private static readonly int[] DefaultPoints = { 2000, 3000, 4000, 6000 };

        private readonly Func<IDpGramMeasurement> createMeasurement;

        /// <summary>
        /// Null until the first Start, so a Stop clicked before any Start does nothing.
        /// </summary>
        private IDpGramMeasurement measurement;

        /// <summary>
        /// Initializes a new instance of the <see cref="DpGramPage"/> class.
        /// </summary>
        /// <param name="createMeasurement">Creates a DP-gram on the connected instrument.</param>
        /// <param name="configuration">The suite's configuration.</param>
        public DpGramPage(Func<IDpGramMeasurement> createMeasurement, IConfiguration configuration)
            : base(configuration, ModuleId.DPOAE)
        {
            this.createMeasurement = createMeasurement;
            this.AddButton("Start", this.StartMeasurement);
            this.AddButton("Stop", () => this.measurement?.Stop());
        }

        private void StartMeasurement()
        {
            this.measurement = this.createMeasurement();
            this.measurement.L1 = 65;
            this.measurement.L1L2Relation = 10;
            this.measurement.F2F1Ratio = 1.22;
            this.measurement.MaxTestPointTime = 10;
            this.measurement.MaxTestTime = 60;
            this.Results.Items.Clear();
            foreach (int f2 in DefaultPoints)
            {
                // FrequencyGuid is the F2 as text; OnDataReady parses it back to find the row, so
                // 4000 maps to index 2, the third row.
                this.measurement.AddMeasurePoint(new DPGramPoint { FrequencyGuid = f2.ToString(), F2 = f2, SignalNoiseRelation = 6, Mandatory = true });
                // Rows are added in DefaultPoints order, which keeps each row's index equal to its
                // point's index.
                this.Results.Items.Add(f2 + " Hz");
            }

            // Both handlers are attached before Start is called.
            this.measurement.DataReady += this.OnDataReady;
            this.measurement.EndTest += this.OnEndTest;
            this.measurement.Start();
        }

        private void OnDataReady(double[] x, double[] y, double avgNoise, double dpFrequency, double dpLevel, double level1, double level2, double f1, double f2, bool dpFound, bool resNoise, bool stableSignal, bool timeElapsed, int snRelation, string frequencyGuid, int rejectCount, int acceptCount, bool calibrating, double presentNoise, bool rejected, double simpleViewProgressIndicator, DPCriteria failedCriteria, int pressure, double unused, double reliability)
        {
            this.OnUiThread(() =>
            {
                // The point's guid is its F2.
                int index = Array.IndexOf(DefaultPoints, int.Parse(frequencyGuid));
                // Replaces the point's row in place, so the list keeps exactly one row per point.
                this.Results.Items[index] = string.Format("{0} Hz: DP {1:0.0} dB, noise {2:0.0} dB, {3}", frequencyGuid, dpLevel, avgNoise, dpFound ? "DP found" : "no DP");
            });
        }

        private void OnEndTest(int status, int probeCorrelation, bool value)
        {
            this.measurement.DataReady -= this.OnDataReady;
            this.measurement.EndTest -= this.OnEndTest;
            // The status code is cast to TestStatusType so that its name is shown.
            this.OnUiThread(() => this.Results.Items.Add("End: " + (TestStatusType)status));
        }
    }
}
