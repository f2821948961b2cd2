#region Using Directives


#endregion

namespace ZALNERO.Libra.Common.LibraHardware
{
    #region UseIntegrationInReflexDetection

	/// -------------------------------------------------------------------------------------------------
    /// <summary>   Values that represent the way a reflex is detected. </summary>
    /// -------------------------------------------------------------------------------------------------

    internal enum UseIntegrationInReflexDetection
    {
        /// <summary>
        /// Reflex detected by box
        /// </summary>
        ReflexBox = 0,
        /// <summary>
        /// Reflex detected by area
        /// </summary>
        ReflexArea = 2,
    }

    #endregion
}
