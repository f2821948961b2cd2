/*
 * Per-output DPOAE transducer setup: lists the supported outputs, gives the transducer type of
 * each output, and resets or applies that output's calibration.
 */
using System.Collections.Generic;

namespace ZALNERO.Common.GeneralHardware.OAE.Calibration
{
    /// <summary>The DPOAE transducer of each output.</summary>
    public interface IDpoaeSetup
    {
        IEnumerable<OutputTransducer> SupportedOutputs { get; }
        TransducerType this[OutputTransducer outputTransducer] { get; }
        void SetDefaultCalibrations(OutputTransducer outputTransducer);
        void Apply(OutputTransducer outputTransducer);
    }
}
