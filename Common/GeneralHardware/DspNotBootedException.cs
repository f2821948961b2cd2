using System;

namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>The DSP did not boot.</summary>
    public class DspNotBootedException : Exception
    {
        public DspNotBootedException(string message) : base(message) { }
    }
}
