using System;

namespace ZALNERO.Common.GeneralHardware.Impedance
{
    /// <summary>Volume calibration in cavities, one cavity per Continue.</summary>
    public interface IVolumeCalibration2 : IMeasurement
    {
        event Action<double, int, double> VolumeCalibrationResult;
        event Action<CalibrationResult> CalibrationComplete;
        event Action<double> CalibrationPaused;
        void Continue();
    }
}
