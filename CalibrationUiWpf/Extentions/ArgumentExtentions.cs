namespace Seldavex.Common.CalibrationUiWpf.Extentions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Extensions for the command-line arguments of the calibration programs.
    /// </summary>
    public static class ArgumentExtentions
    {
        /// <summary>
        /// Tells whether the program was started in service mode ("service", "-service" or "/service").
        /// </summary>
        public static bool IsServiceMode(this IEnumerable<string> args)
        {
            return args != null && args.Any(arg => string.Equals(arg.TrimStart('-', '/'), "service", StringComparison.OrdinalIgnoreCase));
        }
    }
}
