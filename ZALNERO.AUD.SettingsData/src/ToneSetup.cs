using System;
using System.Xml;
using ZALNERO.Common.XmlTools;

namespace ZALNERO.AUD.SettingsData
{
    /// <summary>
    /// Setup of the tone test: the phoneme and sound overlay of the audiogram and the
    /// ambient-noise limits.
    /// </summary>
    public class ToneSetup : ICloneable
    {
        public ToneSetup()
        {
            PhonemesSoundOverlaySetup = new PhonemesSoundOverlaySetup(null);
            AmbientNoiseSetup = new AmbientNoiseSetup();
        }

        public PhonemesSoundOverlaySetup PhonemesSoundOverlaySetup { get; set; }

        public AmbientNoiseSetup AmbientNoiseSetup { get; set; }

        /// <summary>
        /// Reads the PhonemesSoundOverlay and AmbientNoise children; null gives the defaults.
        /// </summary>
        internal void LoadSettings(XmlElement parent)
        {
            PhonemesSoundOverlaySetup = new PhonemesSoundOverlaySetup(XmlHelper.SelectSingleNode(parent, "PhonemesSoundOverlay"));
            AmbientNoiseSetup = new AmbientNoiseSetup();
            AmbientNoiseSetup.LoadSettings(parent);
        }

        /// <summary>
        /// Writes the overlay (with its sound images only when includeImages is set) and the
        /// ambient noise into parent. When overrideProtocol is given, its overlay is written in
        /// place of this one.
        /// </summary>
        internal XmlElement GetSettingsAsXml(XmlElement parent, bool includeImages, Protocol overrideProtocol)
        {
            var overlay = overrideProtocol != null ? overrideProtocol.ToneSettings.PhonemesSoundOverlaySetup : PhonemesSoundOverlaySetup;
            overlay.SaveDataXML(parent, includeImages);
            AmbientNoiseSetup.SaveSettings(parent);
            return parent;
        }

        public object Clone()
        {
            var clone = (ToneSetup)MemberwiseClone();
            clone.PhonemesSoundOverlaySetup = PhonemesSoundOverlaySetup.Clone();
            clone.AmbientNoiseSetup = (AmbientNoiseSetup)AmbientNoiseSetup.Clone();
            return clone;
        }
    }
}
