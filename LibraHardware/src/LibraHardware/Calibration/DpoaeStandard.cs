namespace ZALNERO.Libra.Common.LibraHardware.Calibration
{
    using System.Collections.Generic;
    using System.Linq;
    using ZALNERO.Common.GeneralHardware.OAE.Calibration;

    /// <summary>
    /// The default DPOAE calibration of the OWA probe: the same entry for each standard frequency
    /// on both probe outputs. The calibration value is the output level above CalibrationMax.
    /// </summary>
    internal class DpoaeStandard : IDpoaeStandard
    {
        private const double MaxLevelSPL = 105;
        private const double CalibrationMax = 70;
        private const double DefaultCalibrationValue = 25;
        private const double DefaultCalibrationLevel = 65;

        private static readonly int[] Frequencies = { 125, 250, 500, 750, 1000, 1500, 2000, 3000, 4000, 6000, 8000 };

        public CalibrationInfo GetCalibrationInfo(TransducerType transducerType, OutputTransducer output, ZALNERO.Common.GeneralHardware.OAE.SignalType signal, int frequency)
        {
            return this.GetCalibrationInfos(transducerType, output).First(info => info.Frequency == frequency);
        }

        public double GetDefaultCalibrationLevel(TransducerType transducerType, OutputTransducer output, ZALNERO.Common.GeneralHardware.OAE.SignalType signal, int frequency)
        {
            return DefaultCalibrationLevel;
        }

        /// <summary>
        /// One entry per standard frequency; none for an undefined transducer.
        /// </summary>
        public IEnumerable<CalibrationInfo> GetCalibrationInfos(TransducerType transducerType, OutputTransducer output)
        {
            if (transducerType == TransducerType.Undefined)
            {
                return new CalibrationInfo[0];
            }

            return Frequencies.Select(frequency => new CalibrationInfo
            {
                Frequency = frequency,
                MaxLevelSPL = MaxLevelSPL,
                CalibrationMax = CalibrationMax,
                DefaultCalibrationValue = DefaultCalibrationValue,
            }).ToArray();
        }
    }
}
