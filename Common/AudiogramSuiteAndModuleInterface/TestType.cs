/*
 * Names the audiometer tests and test procedures. Members carry no explicit values, so each is
 * numbered from zero in declaration order, and inserting one shifts the numbers of all members
 * after it.
 */
namespace ZALNERO.Common.AudiogramSuiteAndModuleInterface
{
    /// <summary>
    /// Audiometer tests and test procedures.
    /// </summary>
    public enum TestType
    {
        Common,
        NotApplicable,
        Tone,
        Speech,
        MLD,
        Weber,
        SISI,
        HLS,
        MHA,
        Kamiak,
        QuickSIN,
        BKSPEECH,
        ToneDecay,
        Denoising,
        HINT,
        DSP,
        FLT,
        ANL,
        SIQ,
        SIN,
        Ascending,
        Bekesy,
        TwoDown,
        SISIExecution,
        InterleavedMasking,
        HfTA,
        UncomfortableLevels,
        Screening
    }
}
