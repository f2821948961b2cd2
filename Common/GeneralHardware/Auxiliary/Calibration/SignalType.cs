/*
 * Selects which signal a click-monitor calibration uses, through its Signal property.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary.Calibration
{
    /// <summary>The calibration signal.</summary>
    public enum SignalType
    {
        ReferenceTone,
        Click,
    }
}
