/*
 * Holds the settings of a phonemes and sound overlay: two display flags, a font size and two lists
 * of items, each item carrying a frequency, a level, an image string and a text-only flag. The
 * XmlElement constructor reads the flags from attributes and sorts child items into the two lists
 * by their TextOnly flag. SaveDataXML first raises the static Save event and then writes the same
 * layout back under a PhonemesSoundOverlay element. Clone makes a separate settings object whose
 * lists hold the same item objects.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using ZALNERO.Common.XmlTools;

namespace ZALNERO.AUD.SettingsData
{
    public class PhonemesSoundOverlaySetup
    {
        public delegate void SaveDelegate();
        /// <summary>
        /// Static, so one subscriber list serves every instance: a handler added once runs on the
        /// save of any overlay setup.
        /// </summary>
        public static event SaveDelegate Save;

        public List<PhonemesSoundOverlaySetupItem> DataPhonemes { get => dataPhonemes; set => dataPhonemes = value; }
        public List<PhonemesSoundOverlaySetupItem> DataSound { get => dataSound; set => dataSound = value; }
        public bool ShowPhonemes { get => showPhonemes; set => showPhonemes = value; }
        public bool ShowSound { get => showSound; set => showSound = value; }
        public bool ShowPhonemesData { get => showPhonemesData; set => showPhonemesData = value; }
        public bool ShowSoundData { get => showSoundData; set => showSoundData = value; }
        public int FontSize { get => fontSize; set => fontSize = value; }

        /// <summary>
        /// Stays 20 when the element has no attributes.
        /// </summary>
        private int fontSize = 20;
        private List<PhonemesSoundOverlaySetupItem> dataPhonemes = new List<PhonemesSoundOverlaySetupItem>();
        private List<PhonemesSoundOverlaySetupItem> dataSound = new List<PhonemesSoundOverlaySetupItem>();
        private bool showPhonemes;
        private bool showSound;
        private bool showPhonemesData;
        private bool showSoundData;

        /// <summary>
        /// Used by Clone, which fills the fields itself; until then FontSize is 20 and both lists
        /// are empty.
        /// </summary>
        private PhonemesSoundOverlaySetup()
        {
        }

        public PhonemesSoundOverlaySetup(XmlElement parent)
        {
            if (parent == null) return;
            XmlAttributeCollection attributes = parent.Attributes;
            // Only checks that some attribute exists. Once one does, ShowPhonemes, ShowSound and
            // FontSize must all be present, since the name indexer gives null for a missing one.
            // Convert.ToBoolean accepts the True/False text that SaveDataXML writes.
            if (attributes.Count > 0)
            {
                // The visible flag and its Data twin start equal; only the Data flags are written
                // back by SaveDataXML.
                ShowPhonemes = showPhonemesData = Convert.ToBoolean(attributes["ShowPhonemes"].InnerText);
                ShowSound = showSoundData = Convert.ToBoolean(attributes["ShowSound"].InnerText);
                FontSize = Convert.ToInt32(attributes["FontSize"].InnerText);
            }

            XmlNodeList itemNodes = parent.ChildNodes;
            for (int i = 0; i < itemNodes.Count; i++)
            {
                PhonemesSoundOverlaySetupItem item = new PhonemesSoundOverlaySetupItem(itemNodes[i]);
                // Items with an empty or absent Image are dropped, which includes sound items
                // written with includeImages false. TextOnly items go to dataPhonemes and the rest
                // to dataSound; e.g. TextOnly=False with an image lands in dataSound.
                if (!string.IsNullOrEmpty(item.imagestring))
                {
                    if (item.textOnly)
                        dataPhonemes.Add(item);
                    else
                        dataSound.Add(item);
                }
            }
        }

        public void FireSaveEvent()
        {
            Save?.Invoke();
        }

        public void SaveDataXML(XmlElement parent, bool includeImages)
        {
            // Handlers run before any value is read, so whatever they change is what gets written.
            if (Save != null) Save();
            XmlElement elmRoot = XmlHelper.AddElement(parent, "PhonemesSoundOverlay");
            elmRoot.SetAttribute("ShowPhonemes", ShowPhonemesData.ToString());
            elmRoot.SetAttribute("ShowSound", ShowSoundData.ToString());
            elmRoot.SetAttribute("FontSize", FontSize.ToString());

            // Phoneme items always keep their image string, whatever includeImages says.
            foreach (var item in dataPhonemes)
            {
                XmlElement elment = XmlHelper.AddElement(elmRoot, "PhonemesSoundOverlayItem");
                elment.SetAttribute("Hz", item.hz.ToString());
                elment.SetAttribute("dB", item.db.ToString());
                elment.SetAttribute("Image", item.imagestring);
                elment.SetAttribute("TextOnly", item.textOnly.ToString());
            }

            foreach (var item in dataSound)
            {
                XmlElement elment = XmlHelper.AddElement(elmRoot, "PhonemesSoundOverlayItem");
                elment.SetAttribute("Hz", item.hz.ToString());
                elment.SetAttribute("dB", item.db.ToString());
                // With includeImages false the Image attribute is written empty.
                elment.SetAttribute("Image", includeImages ? item.imagestring : "");
                elment.SetAttribute("TextOnly", item.textOnly.ToString());
            }
        }

        internal PhonemesSoundOverlaySetup Clone()
        {
            // The lists are new, so adding or removing items in one object leaves the other alone.
            // The items themselves are shared, so changing an item's fields shows in both.
            var clone = new PhonemesSoundOverlaySetup();
            foreach (var item in dataPhonemes)
                clone.dataPhonemes.Add(item);

            foreach (var item in dataSound)
                clone.dataSound.Add(item);

            clone.fontSize = FontSize;

            clone.showPhonemes = showPhonemes;
            clone.showPhonemesData = showPhonemesData;

            clone.showSound = showSound;
            clone.showSoundData = showSoundData;

            return clone;
        }
    }

    public class PhonemesSoundOverlaySetupItem
    {
        public int hz;
        public int db;
        public bool textOnly;
        public string imagestring;

        public PhonemesSoundOverlaySetupItem()
        {
        }

        /// <summary>
        /// Every attribute must be present and Hz and dB must be integer text, or the lookups and
        /// Convert calls throw. A null node leaves all fields at their defaults.
        /// </summary>
        public PhonemesSoundOverlaySetupItem(XmlNode itemNode)
        {
            if (itemNode == null) return;
            XmlAttributeCollection attributes = itemNode.Attributes;
            hz = Convert.ToInt32(attributes["Hz"].InnerText);
            db = Convert.ToInt32(attributes["dB"].InnerText);
            imagestring = attributes["Image"].InnerText;
            textOnly = Convert.ToBoolean(attributes["TextOnly"].InnerText);
        }
    }
}
