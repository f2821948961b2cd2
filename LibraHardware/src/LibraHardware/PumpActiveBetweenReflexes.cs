#region Using Directives

using System;

#endregion

namespace ZALNERO.Libra.Common.LibraHardware
{
	#region PumpActiveBetweenReflexes

	/// -------------------------------------------------------------------------------------------------
	/// <summary>   Values that represent the pump behaviour between reflexes. </summary>
	/// -------------------------------------------------------------------------------------------------

	[Flags]
	internal enum PumpActiveBetweenReflexes
	{
		/// <summary>   PMPNOADJ: Physical Pump stays where it is between reflex attempts and tests in this mode 
        /// ignore the tymp volume, there is no need to put a valid value in this field.                 
        /// </summary>
		NoPressureAdjust			= 0,
		/// <summary>   PMPADJ: The physical Pump follows the Pump pressure between reflex attempts/tests in this mode.
        /// Tymp Volume must follow the BSTLN value +/- .15 cc to avoid ET.
        /// </summary>
		PressureAdjust				= 1 << 2,
	}
	#endregion
}
