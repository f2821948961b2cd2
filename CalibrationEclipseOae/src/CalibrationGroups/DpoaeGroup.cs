/*
 * The DPOAE calibration group is created with a resource title and one transducer calibration
 * control built from null, false, -25 and 5. Its constructor also installs the display-name lookup
 * for OutputTransducer values.
 */
using System;
using Seldavex.Common.CalibrationUiWpf;
using Seldavex.Common.CalibrationUiWpf.Dpoae;
using Seldavex.EclipsePlatform.CalibrationEclipseOae.Properties;
using ZALNERO.Common.GeneralHardware.OAE.Calibration;
using ZALNERO.Common.Logic.Tools;

namespace Seldavex.EclipsePlatform.CalibrationEclipseOae.CalibrationGroups
{
	internal class DpoaeGroup : CalibrationGroup
	{
		public DpoaeGroup() : base(Resources.Dpoae, new ICalibrationControl[]{new TransducerCalibration(null, false, -25, 5)})
		{
			// Only ProbeIpsi and ProbeCh2 get resource keys. Any other transducer maps to an empty
			// string.
			EnumWrapper<OutputTransducer>.NameLookUp = value =>
													   {
														   switch (value)
														   {
															   case OutputTransducer.ProbeIpsi:
																   return "OutputTransducer_ProbeCh1";
															   case OutputTransducer.ProbeCh2:
																   return "OutputTransducer_ProbeCh2";
															   default:
																   return "";
														   }
													   };
		}

		public override String ToString()
		{
			return Resources.Dpoae;
		}
	}
}
