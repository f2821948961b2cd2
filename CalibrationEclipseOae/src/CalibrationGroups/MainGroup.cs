using Seldavex.Common.CalibrationUiWpf;
using Seldavex.EclipsePlatform.CalibrationEclipseOae.Views;

namespace Seldavex.EclipsePlatform.CalibrationEclipseOae.CalibrationGroups
{
	internal class MainGroup : CalibrationGroup
	{
		/// <summary>
		/// The group holds the one shared main control (connect, write, read, import, export).
		/// </summary>
		public MainGroup(MainControl mainControl) : base("Main", mainControl)
		{
		}

		public override string ToString()
		{
			return "Main";
		}
	}
}
