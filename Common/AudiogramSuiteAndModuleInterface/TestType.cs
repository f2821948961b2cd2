namespace ZALNERO.Common.AudiogramSuiteAndModuleInterface
{
    /// <summary>
    /// Audiometer tests and test procedures. The second group names the same tests as the first
    /// group under the names the shortcut manager uses, with equal values.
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
        Screening,

        Any = Common,
        Matrix = Tone,
        Pure_Tone = Speech,
        ReferenceThreshold = MLD,
        TemporalPatternDiscrimination = Weber,
        TemporalGapDetection = SISI,
        LoudnessDiscomfortLevel = HLS,
        SCR_Speech = MHA,
        FourFrequencySISI = Kamiak,
        Stenger = QuickSIN,
        IPRO = ToneDecay,
        QuickScreen = ANL,
        PresentationListConstructor = SIQ,
        SpeechPerceptionInNoise = SIN
    }
}
