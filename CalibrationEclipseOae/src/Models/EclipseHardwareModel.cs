/*
 * This hardware model is restricted to product id 2, creates hardware through
 * EclipseHardwareFactory.CreateHardware and passes true to its base.
 */
using Seldavex.Common.HardwareTools.Handlers;
using Seldavex.Common.HardwareTools.Models;
using EclipseHardware;

namespace Seldavex.EclipsePlatform.CalibrationEclipseOae.Models
{
	public class EclipseHardwareModel : HardwareModel
	{
		public EclipseHardwareModel() : base(new ProductIdList(new[] {2}), EclipseHardwareFactory.CreateHardware, true)
		{
		}
	}
}
