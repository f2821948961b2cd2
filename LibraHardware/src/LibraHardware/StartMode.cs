#region Using Directives

using System;

#endregion

namespace ZALNERO.Libra.Common.LibraHardware
{
    #region ReflexType
    
	/// -------------------------------------------------------------------------------------------------
    /// <summary>   Values that represent the interesting Reflex Contralateral Types .           </summary>
    /// -------------------------------------------------------------------------------------------------
    
	[Flags]
    internal enum ReflexTypeEx
    {
        /// <summary>
        /// signal no "Error" Event
        /// </summary>
        SearchReflexWithoutErrorEvent = 4,
        /// <summary>
        /// signal the "Error" Event and retry
        /// </summary>
        SearchReflexWithErrorEvent = 8,
    }

    #endregion

    #region ReflexStartMode

	/// -------------------------------------------------------------------------------------------------
    /// <summary>   Values that represent the reflex start mode </summary>
    /// -------------------------------------------------------------------------------------------------
    
	[Flags]
    internal enum StartMode
    {
        /// <summary>
        ///  Auto StartMode
        /// </summary>
        Auto = 0,
        /// <summary>
        /// Manual StartMode
        /// </summary>
        Manual = 1
    }

    #endregion
}
