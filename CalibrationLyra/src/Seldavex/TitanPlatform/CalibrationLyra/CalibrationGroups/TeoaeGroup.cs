/*
 * Defines the calibration group holding a single TeoaeCalibration control, titled by the localized
 * Resources.Teoae string.
 */
using SELDAVEX.Common.UI.Controls;
using ZALNERO.Common.CommonTools.CollectionTools;
using ZALNERO.Common.GeneralHardware;
using Seldavex.Common.CalibrationUiWpf;
using Seldavex.Common.CalibrationUiWpf.Teoae;
using Seldavex.TitanPlatform.CalibrationLyra.Properties;
using Seldavex.TitanPlatform.CalibrationLyra.ViewModels;
using Resources = Seldavex.TitanPlatform.CalibrationLyra.Properties.Resources;

namespace Seldavex.TitanPlatform.CalibrationLyra.CalibrationGroups
{
    internal class TeoaeGroup : CalibrationGroup
    {

        #region ctor

        public TeoaeGroup()
            :base(Resources.Teoae, new ICalibrationControl[] 
            { 
                new TeoaeCalibration()
            })
        {
        }

        /// <summary>
        /// Returns the same resource passed to the base constructor as the group name, so the
        /// group's text matches its header.
        /// </summary>
        public override string ToString()
        {
            return Resources.Teoae;
        }
        #endregion

    }
}
