/*
 * Holds eight nullable ambient-noise limits with built-in defaults: one per frequency from 125 to
 * 8000 Hz and one total. They are read from and written to Limit elements inside a Limits child,
 * and each element carries a Frequency attribute, where 0 marks the total.
 */
using System.Xml;
using ZALNERO.Common.XmlTools;

namespace ZALNERO.AUD.SettingsData
{
    public class AmbientNoiseLimits
    {
        /// <summary>
        /// These initial values last only until LoadSettings finds a Limits element; after that all
        /// eight are replaced by what is read.
        /// </summary>
        public int? Limit125Hz { get; set; } = 80;
        public int? Limit250Hz { get; set; } = 60;
        public int? Limit500Hz { get; set; } = 40;
        public int? Limit1000Hz { get; set; } = 40;
        public int? Limit2000Hz { get; set; } = 47;
        public int? Limit4000Hz { get; set; } = 57;
        public int? Limit8000Hz { get; set; } = 82;
        public int? LimitTotal { get; set; } = 85;

        public void LoadSettings(XmlElement parent)
        {
            XmlElement limits = XmlHelper.SelectSingleNode(parent, "Limits");

            // Without a Limits element nothing changes, so the defaults or earlier values remain.
            if(limits == null) return;

            LimitTotal = ReadValue(limits, 0);
            Limit125Hz = ReadValue(limits, 125);
            Limit250Hz = ReadValue(limits, 250);
            Limit500Hz = ReadValue(limits, 500);
            Limit1000Hz = ReadValue(limits, 1000);
            Limit2000Hz = ReadValue(limits, 2000);
            Limit4000Hz = ReadValue(limits, 4000);
            Limit8000Hz = ReadValue(limits, 8000);
        }

        public void SaveSettings(XmlElement parent)
        {
            XmlElement limits = parent.AutoGetElement("Limits");
            // XmlElement.RemoveAll drops earlier Limit children and attributes, so repeated saves
            // leave one entry per frequency.
            limits.RemoveAll();

            WriteValue(limits, 0, LimitTotal);
            WriteValue(limits, 125, Limit125Hz);
            WriteValue(limits, 250, Limit250Hz);
            WriteValue(limits, 500, Limit500Hz);
            WriteValue(limits, 1000, Limit1000Hz);
            WriteValue(limits, 2000, Limit2000Hz);
            WriteValue(limits, 4000, Limit4000Hz);
            WriteValue(limits, 8000, Limit8000Hz);
        }

        /// <summary>
        /// A null limit is passed to XmlHelper.WriteValue with an empty string as the fallback
        /// text.
        /// </summary>
        private static void WriteValue(XmlElement limits, int frequency, int? limit)
        {
            XmlElement element = limits.AddElement("Limit");
            element.WriteAttribute("Frequency", frequency);
            element.InnerText = XmlHelper.WriteValue<int>(limit, "");
        }

        private static int? ReadValue(XmlElement limits, int frequency)
        {
            return limits.ReadValue($"Limit[@Frequency='{frequency}']", (int?)null);
        }
    }
}
