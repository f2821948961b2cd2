// Stand-in for the calibration memory of the Eclipse instrument: the DPOAE and TEOAE calibration values and
// probe microphone gains, by set and calibration point, readable and writable as calibration XML.
namespace EclipseHardware
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml;

    using ZALNERO.Common.GeneralHardware;

    /// <summary>
    /// One copy of the device's calibration (the stored one or the one being edited).
    /// </summary>
    internal class EclipseCalibration
    {
        /// <summary>
        /// The root element name of a calibration file.
        /// </summary>
        internal const string RootName = "Calibration";

        private readonly Dictionary<string, double> values = new Dictionary<string, double>();

        /// <summary>
        /// Gets a value of a calibration point; 0 when it was never set.
        /// </summary>
        internal double Get(ImportExportOption set, string point, string name)
        {
            double value;
            return this.values.TryGetValue(Key(set, point, name), out value) ? value : 0;
        }

        /// <summary>
        /// Sets a value of a calibration point.
        /// </summary>
        internal void Set(ImportExportOption set, string point, string name, double value)
        {
            this.values[Key(set, point, name)] = value;
        }

        /// <summary>
        /// Replaces the values of the given sets with those of <paramref name="source"/>.
        /// </summary>
        internal void CopyFrom(EclipseCalibration source, ImportExportOption sets)
        {
            foreach (string key in this.values.Keys.Where(key => InSets(key, sets)).ToList())
            {
                this.values.Remove(key);
            }

            foreach (KeyValuePair<string, double> entry in source.values.Where(entry => InSets(entry.Key, sets)))
            {
                this.values[entry.Key] = entry.Value;
            }
        }

        /// <summary>
        /// Appends the values of the given sets to <paramref name="target"/> as &lt;Value Set Point Name&gt; elements.
        /// </summary>
        internal void Export(XmlElement target, ImportExportOption sets)
        {
            foreach (KeyValuePair<string, double> entry in this.values.Where(entry => InSets(entry.Key, sets)).OrderBy(entry => entry.Key))
            {
                string[] parts = entry.Key.Split('|');
                XmlElement element = target.OwnerDocument.CreateElement("Value");
                element.SetAttribute("Set", parts[0]);
                element.SetAttribute("Point", parts[1]);
                element.SetAttribute("Name", parts[2]);
                element.InnerText = entry.Value.ToString("R", CultureInfo.InvariantCulture);
                target.AppendChild(element);
            }
        }

        /// <summary>
        /// Replaces the values of the given sets that the calibration file's root element holds.
        /// </summary>
        /// <exception cref="InvalidDataException">The element is not a calibration or holds an invalid value.</exception>
        internal void Import(XmlElement root, ImportExportOption sets)
        {
            if (root == null || root.Name != RootName)
            {
                throw new InvalidDataException("Not a calibration file.");
            }

            var imported = new EclipseCalibration();
            var present = ImportExportOption.None;
            foreach (XmlElement element in root.GetElementsByTagName("Value"))
            {
                double value;
                if (!double.TryParse(element.InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    throw new InvalidDataException("Invalid calibration value: " + element.OuterXml);
                }

                ImportExportOption set;
                System.Enum.TryParse(element.GetAttribute("Set"), out set);
                present |= set;
                imported.values[string.Join("|", element.GetAttribute("Set"), element.GetAttribute("Point"), element.GetAttribute("Name"))] = value;
            }

            // Only the sets the file holds are replaced.
            this.CopyFrom(imported, sets & present);
        }

        private static string Key(ImportExportOption set, string point, string name)
        {
            return string.Join("|", set, point, name);
        }

        private static bool InSets(string key, ImportExportOption sets)
        {
            ImportExportOption set;
            return System.Enum.TryParse(key.Split('|')[0], out set) && (sets & set) == set && set != ImportExportOption.None;
        }
    }
}
