/*
 * Describes which transducer sits on each supported output, set and read through the output-keyed
 * indexer, together with the connected cable type.
 */
using System.Collections.Generic;

namespace ZALNERO.Common.GeneralHardware.Common.Calibration
{
    /// <summary>The transducers and cable connected to the outputs.</summary>
    public interface ICalibrationSetup
    {
        IEnumerable<GeneralHardware.Common.OutputTransducer> SupportedOutputs { get; }
        GeneralHardware.Common.TransducerType this[GeneralHardware.Common.OutputTransducer output] { get; set; }
        bool ProbeStatusOn { get; }
        CableType CableType { get; }
        void Load();
        void Reload();
        void Apply();
        /// <summary>
        /// Takes a transducer type along with the cable, whereas the CableType property reports the
        /// cable alone.
        /// </summary>
        void ProgramCableType(CableType cableType, GeneralHardware.Common.TransducerType transducerType);
    }
}
