/*
 * Names the calibration group "Main" and shows a new MainControl as its page.
 */
namespace Seldavex.TitanPlatform.CalibrationLibra.CalibrationGroups
{
    using Seldavex.Common.CalibrationUiWpf;
    using Seldavex.TitanPlatform.CalibrationLyra;

    class MainGroup : CalibrationGroup
    {
        public MainGroup() : base("Main", new MainControl()) 
        {
        }
    }
}
