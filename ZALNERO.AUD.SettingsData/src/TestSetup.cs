using System;
using System.Xml;

namespace ZALNERO.AUD.SettingsData
{
    /// <summary>
    /// Base of the test setups of a protocol. A setup with nothing of its own to store loads and
    /// saves nothing, and its clone is a plain copy.
    /// </summary>
    public abstract class TestSetup : ICloneable
    {
        /// <summary>Loads the setup from its element; null gives the defaults.</summary>
        internal virtual void LoadSettings(XmlElement parent)
        {
        }

        /// <summary>Writes the setup into parent and returns parent.</summary>
        internal virtual XmlElement GetSettingsAsXml(XmlElement parent)
        {
            return parent;
        }

        public virtual object Clone()
        {
            return MemberwiseClone();
        }
    }
}
