using System;

namespace SELDAVEX.Common.DatabaseInterface
{
    /// <summary>A remotable object whose lease never expires.</summary>
    public class EternalMarshalByRefObject : MarshalByRefObject
    {
        /// <summary>Null means an infinite lease.</summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
