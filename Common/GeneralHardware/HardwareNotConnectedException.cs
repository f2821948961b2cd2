/*
 * An exception type whose only constructor gives every instance the same fixed message.
 */
using System;

namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>The hardware is not connected.</summary>
    public class HardwareNotConnectedException : Exception
    {
        /// <summary>
        /// Callers cannot pass a message or an inner exception.
        /// </summary>
        public HardwareNotConnectedException() : base("The hardware is not connected.") { }
    }
}
