#region Using Directives

using System;

#endregion

namespace ZALNERO.Libra.Common.LibraHardware
{
	#region ProbeStatus

	/// -------------------------------------------------------------------------------------------------
	/// <summary>   Values that represent probe status. </summary>
	/// -------------------------------------------------------------------------------------------------

	[Flags()]
	internal enum ProbeStatus
	{
		/// <summary> An enum constant representing the error option. </summary>
		Error				= 0,
		/// <summary> An enum constant representing the blocked option. </summary>
		Blocked				= 1 << 0,
		/// <summary> An enum constant representing the in ear option. </summary>
		InEar				= 1 << 1,
		/// <summary> An enum constant representing the in ear and Seal option. </summary>
		InEarAndSeal		= 1 << 2,
		/// <summary> An enum constant representing the out of ear ready option. </summary>
		OutOfEarReady		= 1 << 3,
		/// <summary> An enum constant representing the in ear leaking option. </summary>
		InEarLeaking		= 1 << 4,
		/// <summary> An enum constant representing the ear wax option. </summary>
		EarWax				= 1 << 5,
		/// <summary> An enum constant representing the test end option. </summary>
		TestEnd				= 1 << 6,
		/// <summary> An enum constant representing the testing option. </summary>
		Testing				= 1 << 7,
		/// <summary> An enum constant representing the post verify in-ear option. </summary>
		PostVerifyInEar		= 1 << 8,
		/// <summary> An enum constant representing the noisy option. </summary>
		Noisy				= 1 << 9,
		/// <summary> An enum constant representing the stimulus level exceeded option. </summary>
		StimulusLevelExceeded = 1 << 10,
		/// <summary> An enum constant representing the pause option. </summary>
		Pause				= 1 << 11,
		/// <summary> An enum constant representing the not valid option. </summary>
		NotValid			= 1 << 12,
		/// <summary> An enum constant representing the not calibrated option. </summary>
		NotCalibrated		= 1 << 13,
		/// <summary> An enum constant representing the not connected option. </summary>
		NotConnected		= 1 << 14,
		/// <summary> An enum constant representing the off option. </summary>
		Off					= 1 << 15,
	}
	#endregion
}
