/*
 * Exception for a measurement that is already running, with a fixed message and no inner
 * exception.
 */
using System;

namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>Another measurement is running.</summary>
    public class MeasurementRunningException : Exception
    {
        public MeasurementRunningException() : base("Another measurement is running.") { }
    }
}
