using System;

namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>The calibration values are not valid.</summary>
    public class CalibrationInvalidException : Exception
    {
        public CalibrationInvalidException(string message) : base(message) { }
    }
}
