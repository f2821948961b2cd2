using System;

namespace ZALNERO.Libra.Common.LibraHardware.Oae
{
    /// <summary>
    /// Probe Check Type.
    /// </summary>
    internal enum ProbeCheckType
    {
        /// <summary>
        /// Pre-Test probe check.
        /// </summary>
        PreTest,
        /// <summary>
        /// Post-Test probe check.
        /// </summary>
        PostTest,
    }
}
