namespace ZALNERO.Common.AudiogramSuiteAndModuleInterface
{
    /// <summary>
    /// How the sound reaches the ear; values may be combined.
    /// </summary>
    [System.Flags]
    public enum ConductionTypes
    {
        AirConduction = 1,
        BoneConduction = 2,
        InsertConduction = 4
    }
}
