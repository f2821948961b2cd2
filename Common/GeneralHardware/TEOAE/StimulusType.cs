/*
 * TEOAE stimulus variants: Click and ClickPlus, each also in an 80 form.
 */
namespace ZALNERO.Common.GeneralHardware.TEOAE
{
    /// <summary>The TEOAE stimulus.</summary>
    public enum StimulusType
    {
        Click,
        Click80,
        ClickPlus,
        ClickPlus80,
    }
}
