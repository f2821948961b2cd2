/*
 * Impedance outputs, separate from the enum of the same name in GeneralHardware.Common.
 */
namespace ZALNERO.Common.GeneralHardware.Impedance.Calibration
{
    /// <summary>An impedance output.</summary>
    public enum OutputTransducer
    {
        Probe,
    }
}
