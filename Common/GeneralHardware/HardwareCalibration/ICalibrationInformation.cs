using System;

namespace ZALNERO.Common.GeneralHardware.HardwareCalibration
{
    /// <summary>When the hardware was and will be calibrated.</summary>
    public interface ICalibrationInformation
    {
        DateTime LastCalibrationDate { get; }
        DateTime NextCalibrationDate { get; set; }
    }
}
