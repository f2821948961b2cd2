/*
 * Default DPOAE calibration table, keyed by transducer type and output, and also by signal and
 * frequency for single entries.
 */
using System.Collections.Generic;

namespace ZALNERO.Common.GeneralHardware.OAE.Calibration
{
    /// <summary>The default DPOAE calibration table.</summary>
    public interface IDpoaeStandard
    {
        CalibrationInfo GetCalibrationInfo(TransducerType transducerType, OutputTransducer output, OAE.SignalType signal, int frequency);
        double GetDefaultCalibrationLevel(TransducerType transducerType, OutputTransducer output, OAE.SignalType signal, int frequency);
        /// <summary>
        /// All entries for one transducer type and output; this call takes no signal or frequency.
        /// </summary>
        IEnumerable<CalibrationInfo> GetCalibrationInfos(TransducerType transducerType, OutputTransducer output);
    }
}
