/*
 * Adds a startup signal-to-noise ratio to the inherited speech perception settings and ties the
 * keyboard settings to the SIN test type. Loading and saving both handle the base settings first,
 * then this one extra element in the same parent XML element. A missing element on load gives the
 * default ratio, so older settings files still load.
 */
using System;
using System.Linq;
using System.Xml;

using ZALNERO.Common.XmlTools;
using ZALNERO.AUD.SettingsData.KeyboardHandling;
using ZALNERO.Common.AudiogramSuiteAndModuleInterface;
using ZALNERO.AUD.AUDCommon.Enums;

namespace ZALNERO.AUD.SettingsData
{
    /// <summary>
    /// Speech perception in noise setup
    /// </summary>
    public class SpeechPerceptionInNoiseSetup : SpeechPerceptionSetup
    {
        #region Constructors and Initialization

        /// <summary>
        /// Speech perception in noise setup
        /// </summary>
        public SpeechPerceptionInNoiseSetup()
        {
            // The inherited keyboard settings are replaced with ones built for TestType.SIN.
            audiometerKeyboardSettings = new AudiometerKeyboardSettings(TestType.SIN);
        }

        #endregion


        #region Settings Properties

        /// <summary>
        /// Startup Signal To Noise Ratio
        /// </summary>
        public IntensityLevels StartupSignalToNoiseRatio { get; set; }

        #endregion



        #region Settings Functions

        /// <summary>
        /// Loads settings from xml
        /// </summary>
        /// <param name="parent">parent XmlElement</param>
        internal void LoadSettings(XmlElement parent)
        {
            // Base settings are read from the same parent element before this class adds its own.
            base.LoadSettings(parent);
            if (XmlHelper.SelectSingleNode(parent, "StartupSignalToNoiseRatio") != null)
            {
                if (XmlHelper.SelectSingleNode(parent, "StartupSignalToNoiseRatio") != null)
                {
                    // Enum.Parse is called with ignoreCase false, so the text must match an
                    // IntensityLevels name exactly, including case. Any other text throws
                    // ArgumentException.
                    StartupSignalToNoiseRatio = (IntensityLevels)Enum.Parse(typeof(IntensityLevels),
                                                                                  XmlHelper.SelectSingleNode(
                                                                                      parent,
                                                                                      "StartupSignalToNoiseRatio").
                                                                                      InnerText, false);
                }
            }
            else
            {
                // When no StartupSignalToNoiseRatio element exists, the ratio falls back to
                // Plus_five.
                StartupSignalToNoiseRatio = IntensityLevels.Plus_five;
            }
        }

        /// <summary>
        /// Gets settings as xml
        /// </summary>
        /// <param name="parent">parent XmlElement</param>
        /// <returns>parent XmlElement</returns>
        internal XmlElement GetSettingsAsXml(XmlElement parent)
        {
            base.GetSettingsAsXml(parent);
            // The enum name written by ToString is the same text that LoadSettings parses back.
            XmlHelper.AddElement(parent, "StartupSignalToNoiseRatio", StartupSignalToNoiseRatio.ToString());
            return parent;
        }

        #endregion

    }
}
