using System.Collections.Generic;
using ZALNERO.Common.GeneralHardware.Impedance.Calibration;
using ZALNERO.Common.GeneralHardware.OAE.Calibration;

namespace ZALNERO.Common.GeneralHardware.Common.Calibration
{
    /// <summary>The transducers and cable connected to the outputs.</summary>
    public interface ICalibrationSetup
    {
        IImpedanceSetup ImpedanceSetup { get; }
        IDpoaeSetup DpoaeSetup { get; }
        IEnumerable<GeneralHardware.Common.OutputTransducer> SupportedOutputs { get; }
        GeneralHardware.Common.TransducerType this[GeneralHardware.Common.OutputTransducer output] { get; set; }
        bool ProbeStatusOn { get; }
        CableType CableType { get; }
        event ProbeShoulderBoxStatusChangedDelegate ProbeShoulderBoxStatusChanged;
        void Load();
        void Reload();
        void Apply();
        void ProgramCableType(CableType cableType, GeneralHardware.Common.TransducerType transducerType);
    }
}
