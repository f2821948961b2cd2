namespace ZALNERO.SuiteCommon.SuiteCommonLibrary.Enums
{
    /// <summary>
    /// Release stage of a suite.
    /// </summary>
    public enum DevelopmentState
    {
        /// <summary>Alpha.</summary>
        Alpha,

        /// <summary>Beta.</summary>
        Beta,

        /// <summary>Release candidate.</summary>
        ReleaseCandidate,

        /// <summary>Release.</summary>
        Release
    }
}
