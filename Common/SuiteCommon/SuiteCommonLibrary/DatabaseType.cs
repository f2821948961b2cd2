namespace ZALNERO.SuiteCommon.SuiteCommonLibrary
{
    /// <summary>
    /// The patient database a suite works with.
    /// </summary>
    public enum DatabaseType
    {
        /// <summary>No patient database.</summary>
        Standalone,

        /// <summary>Started from Noah.</summary>
        Noah,

        /// <summary>Started from OtoAccess.</summary>
        OtoAccess
    }
}
