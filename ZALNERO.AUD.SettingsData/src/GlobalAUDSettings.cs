/*
 * Keeps two global boolean options in an XML file under the common application data folder, which
 * every user of the machine shares. The constructor writes the file with both options false when
 * it is absent and otherwise loads it. Save replaces the whole file each time.
 */
using System;
using System.IO;
using System.Xml;
using ZALNERO.Common.XmlTools;

namespace ZALNERO.AUD.SettingsData
{
    public class GlobalAUDSettings
    {
        FileInfo filename = new FileInfo(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Evrovex\Common\AUD\GlobalAUDSettings.xml");

        public GlobalAUDSettings()
        {
            if (!filename.Exists)
            {
                SaveIPasAC = false;
                UseGermanSpeechConversion = false;
                Save();
            }
            else
            {
                Load();
            }
        }

        bool saveIPasAc;
        public bool SaveIPasAC
        {
            get { return saveIPasAc; }
            set { saveIPasAc = value; }
        }

        bool useGermanSpeechConversion;
        public bool UseGermanSpeechConversion
        {
            get { return useGermanSpeechConversion; }
            set { useGermanSpeechConversion = value; }
        }

        /// <summary>
        /// Returns false and leaves both options unchanged when the file is missing. Each option
        /// becomes true only if its lower-cased text equals true, so the True that Save writes
        /// reads back as true, and any other text gives false.
        /// </summary>
        public bool Load()
        {
            // FileInfo caches Exists from its first read, e.g. before the constructor's Save.
            filename.Refresh();
            if (filename.Exists)
            {
                var doc = new XmlDocument();
                doc.Load(filename.FullName);
                // The absolute path starts at the Settings root, the name given to the document in
                // Save.
                SaveIPasAC = (doc.DocumentElement.SelectSingleNode("/Settings/SaveIPasAC").InnerText.ToLower() == "true" );
                UseGermanSpeechConversion = (doc.DocumentElement.SelectSingleNode("/Settings/UseGermanSpeechConversion").InnerText.ToLower() == "true");
                return true;
            }

            return false;
        }

        /// <summary>
        /// The old file is deleted and the folder created if needed, so the new file holds exactly
        /// the two current values.
        /// </summary>
        public void Save()
        {
            DeleteFile();

            XmlDocument xml = XmlHelper.CreateDocument("Settings");
            XmlElement parent = xml.DocumentElement;
            XmlHelper.AddElement(parent, "SaveIPasAC", SaveIPasAC.ToString());
            XmlHelper.AddElement(parent, "UseGermanSpeechConversion", UseGermanSpeechConversion.ToString());

            if (!filename.Directory.Exists)
                filename.Directory.Create();

            xml.Save(filename.FullName);
        }

        void DeleteFile()
        {
            if (filename.Exists)
                filename.Delete();
        }
    }
}
