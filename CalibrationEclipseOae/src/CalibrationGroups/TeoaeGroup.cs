/*
 * Defines a calibration group named by the TEOAE resource text that holds one newly created
 * TeoaeCalibration page, and whose ToString returns that same text.
 */
using System;
using Seldavex.Common.CalibrationUiWpf;
using Seldavex.Common.CalibrationUiWpf.Teoae;
using Seldavex.EclipsePlatform.CalibrationEclipseOae.Properties;

namespace Seldavex.EclipsePlatform.CalibrationEclipseOae.CalibrationGroups
{
	internal class TeoaeGroup : CalibrationGroup
	{
		/// <summary>
		/// The group holds one TEOAE calibration control.
		/// </summary>
		public TeoaeGroup() : base(Resources.Teoae, new TeoaeCalibration())
		{
		}

		public override String ToString()
		{
			return Resources.Teoae;
		}
	}
}
