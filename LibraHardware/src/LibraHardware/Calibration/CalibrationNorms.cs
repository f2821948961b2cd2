/*
 * Loads calibration correction-factor limits from an XML file, once, into a single shared
 * instance, and answers min/max lookups for four probe interfaces. The constructor reads
 * CalibrationNorms.xml from the working directory when it exists, otherwise the embedded resource,
 * and fills per-frequency dictionaries for impedance and OAE, a single pair of values for
 * auxiliary, and per-signal dictionaries for TEOAE. Every getter is a plain read of what the
 * constructor stored, so a value missing from the XML surfaces as a lookup exception at query
 * time.
 */
namespace ZALNERO.Libra.Common.LibraHardware.Calibration
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using ZALNERO.Common.XmlTools;

    using ZALNERO.Common.GeneralHardware.TEOAE.Calibration;

    /// <summary>
    /// One object serves all four norm interfaces; the OAE, auxiliary and TEOAE members are
    /// implemented explicitly, so calls made on the class itself reach the impedance data.
    /// </summary>
    internal class CalibrationNorms :
        ZALNERO.Common.GeneralHardware.Impedance.Calibration.ICalibrationNorms,
        ZALNERO.Common.GeneralHardware.OAE.Calibration.ICalibrationNorms,
        ZALNERO.Common.GeneralHardware.Auxiliary.Calibration.ICalibrationNorms,
        ZALNERO.Common.GeneralHardware.TEOAE.Calibration.ICalibrationNorms
    {
        /// <summary>
        /// Keyed by the DataSet Frequency attribute; the matching Max list is filled in the same
        /// loop pass, so both lists of a pair have the same keys.
        /// </summary>
        private readonly Dictionary<int, double> impProbeMicrophoneGainMinList = new Dictionary<int, double>();
        private readonly Dictionary<int, double> impProbeMicrophoneGainMaxList = new Dictionary<int, double>();
        private readonly Dictionary<int, double> impProbeSpeakerCalibrationMinList = new Dictionary<int, double>();
        private readonly Dictionary<int, double> impProbeSpeakerCalibrationMaxList = new Dictionary<int, double>();

        private readonly Dictionary<int, double> oaeProbeMicrophoneGainMinList = new Dictionary<int, double>();
        private readonly Dictionary<int, double> oaeProbeMicrophoneGainMaxList = new Dictionary<int, double>();

        /// <summary>
        /// Stays 0 when the XML has no Auxiliary/MicGain/DataSet element.
        /// </summary>
        private readonly double auxProbeMicrophoneGainMin;
        private readonly double auxProbeMicrophoneGainMax;

        private readonly Dictionary<SignalType, double> teoaeProbeMicrophoneGainMinList;
        private readonly Dictionary<SignalType, double> teoaeProbeMicrophoneGainMaxList;

        /// <summary>
        /// Private so that values can only be obtained through Instance; all XML parsing and any
        /// format error happen here, on first access.
        /// </summary>
        private CalibrationNorms()
        {
            var document = new XmlDocument();
            // Null resolver stops the document from fetching external DTDs or entities while
            // loading.
            document.XmlResolver = null;

            // A relative name, so the file is looked up in the process's current working
            // directory; it overrides the embedded defaults entirely, with no merging.
            if (File.Exists("CalibrationNorms.xml"))
            {
                document.Load("CalibrationNorms.xml");
            }
            else
            {
                document.LoadXml(Properties.Resources.CalibrationNorms);
            }

            #region Импеданс нормы диапазонов поправочных коэффициентов для каждой из частот
            foreach (XmlElement dataSet in XmlHelper.SelectNodes(document.DocumentElement, @"Impedance/MicGain/DataSet"))
            {
                // XmlConvert parses culture-independently, so "1.5" means 1.5 whatever the machine
                // locale; a repeated Frequency makes Dictionary.Add throw and aborts construction.
                var frequency = XmlConvert.ToInt32(dataSet.GetAttribute("Frequency"));
                // For a DataSet with Frequency="1000", Min 0.8 and Max 1.2, the min list gets
                // 1000→0.8 and the max list 1000→1.2.
                var min = XmlConvert.ToDouble(XmlHelper.SelectSingleNode(dataSet, "Min").InnerText);
                this.impProbeMicrophoneGainMinList.Add(frequency, min);

                var max = XmlConvert.ToDouble(XmlHelper.SelectSingleNode(dataSet, "Max").InnerText);
                this.impProbeMicrophoneGainMaxList.Add(frequency, max);
            }

            // Same pattern as the microphone gain section, filling the probe speaker limits.
            foreach (XmlElement dataSet in XmlHelper.SelectNodes(document.DocumentElement, @"Impedance/ProbeToneOutputAdjustment/DataSet"))
            {
                var frequency = XmlConvert.ToInt32(dataSet.GetAttribute("Frequency"));
                var min = XmlConvert.ToDouble(XmlHelper.SelectSingleNode(dataSet, "Min").InnerText);
                this.impProbeSpeakerCalibrationMinList.Add(frequency, min);

                var max = XmlConvert.ToDouble(XmlHelper.SelectSingleNode(dataSet, "Max").InnerText);
                this.impProbeSpeakerCalibrationMaxList.Add(frequency, max);
            }
            #endregion

            #region СВОЭ нормы диапазонов поправочных коэффициентов для каждой из частот
            // OAE limits are kept apart from the impedance ones, so the same frequency can have
            // different ranges in the two sections.
            foreach (XmlElement dataSet in XmlHelper.SelectNodes(document.DocumentElement, @"Oae/MicGain/DataSet"))
            {
                var frequency = XmlConvert.ToInt32(dataSet.GetAttribute("Frequency"));
                var min = XmlConvert.ToDouble(XmlHelper.SelectSingleNode(dataSet, "Min").InnerText);
                this.oaeProbeMicrophoneGainMinList.Add(frequency, min);

                var max = XmlConvert.ToDouble(XmlHelper.SelectSingleNode(dataSet, "Max").InnerText);
                this.oaeProbeMicrophoneGainMaxList.Add(frequency, max);
            }
            #endregion

            #region Автоматическая калибровка система
            // No key is read here: each DataSet overwrites both fields, so only the last one in
            // document order counts.
            foreach (XmlElement dataSet in XmlHelper.SelectNodes(document.DocumentElement, @"Auxiliary/MicGain/DataSet"))
            {
                this.auxProbeMicrophoneGainMin = XmlConvert.ToDouble(XmlHelper.SelectSingleNode(dataSet, "Min").InnerText);
                this.auxProbeMicrophoneGainMax = XmlConvert.ToDouble(XmlHelper.SelectSingleNode(dataSet, "Max").InnerText);
            }
            #endregion

            #region ТЕОАЭ

            // Materialized once so that both dictionaries below are built from the same element
            // sequence.
            var datasets = XmlHelper.SelectNodes(document.DocumentElement, @"Teoae/MicGain/DataSet").OfType<XmlElement>().ToArray();

            // Signal, Min and Max go through XmlHelper.ReadValue with Linear, 0 and 100 as the
            // fallbacks given; two DataSets that resolve to the same signal make ToDictionary
            // throw.
            this.teoaeProbeMicrophoneGainMinList = datasets.ToDictionary(
                element => XmlHelper.ReadValue<SignalType>(element, "Signal", SignalType.Linear),
                element => XmlHelper.ReadValue<double>(element, "Min", 0d));

            this.teoaeProbeMicrophoneGainMaxList = datasets.ToDictionary(
                element => XmlHelper.ReadValue<SignalType>(element, "Signal", SignalType.Linear),
                element => XmlHelper.ReadValue<double>(element, "Max", 100d));

            #endregion
        }

        private static CalibrationNorms instance;
        /// <summary>
        /// Builds the object on the first get and returns that same object afterwards.
        /// </summary>
        public static CalibrationNorms Instance
        {
            get { return instance ?? (instance = new CalibrationNorms()); }
        }

        #region Методы
        /// <summary>
        /// Возвращает максимальное значение поправочного коэффициента
        /// для калибровки тракта эхо-сигнала АСВО (ОАЭ)
        /// </summary>
        /// <param name="frequency">Частота</param>
        public double GetProbeMicrophoneGainNormMax(int frequency)
        {
            // Reads the impedance microphone list; a frequency absent from the XML throws
            // KeyNotFoundException.
            return this.impProbeMicrophoneGainMaxList[frequency];
        }

        /// <summary>
        /// Возвращает минимально допустимое значение поправочного коэффициента
        /// для калибровки тракта эхо-сигнала АСВО (ОАЭ)
        /// </summary>
        /// <param name="frequency">Частота</param>
        public double GetProbeMicrophoneGainNormMin(int frequency)
        {
            return this.impProbeMicrophoneGainMinList[frequency];
        }

        /// <summary>
        /// Возвращает максимальное значение поправочного коэффициента
        /// для калибровки тракта зондового тона АСВО (ОАЭ)
        /// </summary>
        /// <param name="frequency">Частота</param>
        public double GetProbeSpeakerCalibrationNormMax(int frequency)
        {
            // Reads the impedance probe speaker list, keyed by the same kind of frequency value as
            // the microphone lists.
            return this.impProbeSpeakerCalibrationMaxList[frequency];
        }

        /// <summary>
        /// Возвращает минимально допустимое значение поправочного коэффициента
        /// для калибровки тракта зондового тона АСВО (ОАЭ)
        /// </summary>
        /// <param name="frequency">Частота</param>
        public double GetProbeSpeakerCalibrationNormMin(int frequency)
        {
            return this.impProbeSpeakerCalibrationMinList[frequency];
        }

        /// <summary>
        /// Reached only through the OAE interface, and reads the OAE list rather than the impedance
        /// one used by the public method of the same signature.
        /// </summary>
        double ZALNERO.Common.GeneralHardware.OAE.Calibration.ICalibrationNorms.GetProbeMicrophoneGainNormMin(int frequency)
        {
            return this.oaeProbeMicrophoneGainMinList[frequency];
        }

        double ZALNERO.Common.GeneralHardware.OAE.Calibration.ICalibrationNorms.GetProbeMicrophoneGainNormMax(int frequency)
        {
            return this.oaeProbeMicrophoneGainMaxList[frequency];
        }

        /// <summary>
        /// Returns the value kept from the last auxiliary DataSet, or 0 if there was none.
        /// </summary>
        double ZALNERO.Common.GeneralHardware.Auxiliary.Calibration.ICalibrationNorms.GetProbeMicrophoneGainNormMin()
        {
            return this.auxProbeMicrophoneGainMin;
        }

        double ZALNERO.Common.GeneralHardware.Auxiliary.Calibration.ICalibrationNorms.GetProbeMicrophoneGainNormMax()
        {
            return this.auxProbeMicrophoneGainMax;
        }

        /// <summary>
        /// A signal type with no DataSet in the XML throws KeyNotFoundException rather than falling
        /// back to a default.
        /// </summary>
        double ZALNERO.Common.GeneralHardware.TEOAE.Calibration.ICalibrationNorms.GetProbeMicrophoneGainNormMin(SignalType signal)
        {
            return this.teoaeProbeMicrophoneGainMinList[signal];
        }

        double ZALNERO.Common.GeneralHardware.TEOAE.Calibration.ICalibrationNorms.GetProbeMicrophoneGainNormMax(SignalType signal)
        {
            return this.teoaeProbeMicrophoneGainMaxList[signal];
        }
        #endregion
    }
}
