using System;
using System.Windows.Forms;
using SELDAVEX.Common.DatabaseInterface;
using ZALNERO.Common.GeneralHardware.TEOAE;
using ZALNERO.SuiteCommon.SuiteCommonLibrary.Interfaces;

namespace ZALNERO.Libra.Suite.UI
{
    /// <summary>
    /// The TEOAE module's page: Activate, Start, Stop; the running status and the result are listed
    /// as they arrive.
    /// </summary>
    public class TeoaePage : ModulePage
    {
        private readonly Func<ITEOAEMeasurement> createMeasurement;

        private ITEOAEMeasurement measurement;

        /// <summary>
        /// Initializes a new instance of the <see cref="TeoaePage"/> class.
        /// </summary>
        /// <param name="createMeasurement">Creates a TEOAE test on the connected instrument.</param>
        /// <param name="configuration">The suite's configuration.</param>
        public TeoaePage(Func<ITEOAEMeasurement> createMeasurement, IConfiguration configuration)
            : base(configuration, ModuleId.TEOAE)
        {
            this.createMeasurement = createMeasurement;
            this.AddButton("Activate", this.Activate);
            this.AddButton("Start", () => this.measurement.Start());
            this.AddButton("Stop", () => this.measurement.Stop());
        }

        private void Activate()
        {
            this.measurement?.DeActivate();
            this.measurement = this.createMeasurement();
            this.measurement.TestDuration = 10;
            this.measurement.DurationAsSeconds = true;
            this.measurement.onTEDataReady += data => this.OnUiThread(() => this.Results.Items.Add(string.Format("{0:0.0} s: {1} accepted, {2} rejected, noise {3}, OAE {4:0.0} dB", data.time, data.accepted, data.rejected, data.noiselevel, data.totalOAEResponse)));
            this.measurement.onTEEndTest += data => this.OnUiThread(() => this.Results.Items.Add(string.Format("End: {0}, OAE {1:0.0} dB, reproducibility {2} %", data.passresult, data.totalOAEResponse, data.reproducability)));
            this.Results.Items.Clear();
            this.measurement.Activate();
        }
    }
}
