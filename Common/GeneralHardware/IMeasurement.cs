using System;

namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>A measurement or calibration run by the hardware.</summary>
    public interface IMeasurement
    {
        int MeasurementId { get; }
        bool Running { get; }
        Type GetInterfaceType { get; }
        void Start();
        void Stop();
        event EndMeasurementDelegate EndMeasurement;
    }
}
