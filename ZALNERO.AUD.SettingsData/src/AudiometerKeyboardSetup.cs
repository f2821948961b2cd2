using System.Xml;
using ZALNERO.AUD.SettingsData.KeyboardHandling;
using ZALNERO.Common.AudiogramSuiteAndModuleInterface;

namespace ZALNERO.AUD.SettingsData
{
    /// <summary>
    /// Base of the test setups that hold the audiometer keypad of their test. The keypad is stored
    /// under the setup's own element; loading from null gives the keypad defaults of the test.
    /// </summary>
    public abstract class AudiometerKeyboardSetup : TestSetup
    {
        protected AudiometerKeyboardSettings audiometerKeyboardSettings;

        protected AudiometerKeyboardSetup(TestType testType)
        {
            audiometerKeyboardSettings = new AudiometerKeyboardSettings(testType);
        }

        public AudiometerKeyboardSettings AudiometerKeyboardSettings
        {
            get { return audiometerKeyboardSettings; }
            set { audiometerKeyboardSettings = value; }
        }

        internal override void LoadSettings(XmlElement parent)
        {
            audiometerKeyboardSettings.Load(parent);
        }

        internal override XmlElement GetSettingsAsXml(XmlElement parent)
        {
            audiometerKeyboardSettings.Save(parent);
            return parent;
        }

        /// <summary>
        /// The copy keeps the runtime type and gets its own keypad.
        /// </summary>
        public override object Clone()
        {
            var clone = (AudiometerKeyboardSetup)MemberwiseClone();
            clone.audiometerKeyboardSettings = (AudiometerKeyboardSettings)audiometerKeyboardSettings.Clone();
            return clone;
        }
    }
}
