using System;

namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>The calibration sets to import or export.</summary>
    [Flags]
    public enum ImportExportOption
    {
        None = 0,
        Dpoae = 1,
        Teoae = 2,
        All = Dpoae | Teoae,
    }
}
