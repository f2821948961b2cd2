using System;

namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>The units whose EEPROM failed on save.</summary>
    [Flags]
    public enum ErrorCodeSave
    {
        None = 0,
        ProbeEeprom = 1,
        ShoulderBoxEeprom = 2,
        CableEeprom = 4,
    }
}
