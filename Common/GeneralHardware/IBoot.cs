using System;
using Seldavex.Common.HardwareTools.Auxillary;

namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>Boots the DSP with the program of a measurement group.</summary>
    public interface IBoot
    {
        event Action DspReset;
        MeasurementGroup BootedModuleId { get; }
        void Boot(MeasurementGroup measurementGroup);
        void Reset();
        void RegisterDspBooted(MeasurementGroup activeGroup, BootPriority priority, Action action);
    }
}
