/*
 * Holds the setup for the ANL test: output and input channels, talk-back, intensity step size, the
 * selected CD, track and fragment names, and five instruction texts. It also owns a keyboard
 * settings object, built for TestType.ANL in the constructor. LoadSettings fills every value from
 * named child elements and falls back, element by element, to fixed defaults or resource texts.
 * GetSettingsAsXml writes the same element names back, so the two must be changed together when a
 * setting is added or renamed. Both end by passing the same parent element to the keyboard
 * settings' Load or Save, and Clone gives the copy its own keyboard settings object.
 */
using System;
using System.Collections.Generic;
using ZALNERO.Common.XmlTools;
using System.Xml;
using ZALNERO.Common.AudiogramSuiteAndModuleInterface;
using ZALNERO.AUD.AUDCommon.Properties;
using ZALNERO.AUD.AUDCommon.Enums;
using ZALNERO.AUD.SettingsData.KeyboardHandling;

namespace ZALNERO.AUD.SettingsData
{
    public class ANLSetup: ICloneable
    {
        /// <summary>
        /// The setter replaces the object that LoadSettings, GetSettingsAsXml and Clone call into,
        /// so assigning null here makes those calls throw a NullReferenceException.
        /// </summary>
        public AudiometerKeyboardSettings AudiometerKeyboardSettings
        {
            get { return audiometerKeyboardSettings; }
            set { audiometerKeyboardSettings = value; }
        }

        private AudiometerKeyboardSettings audiometerKeyboardSettings;

        // Output Channels
        private OutputChannel outputChannel1;
        private OutputChannel outputChannel2;
        public OutputChannel OutputChannel1
        {
            get { return outputChannel1; }
            set { outputChannel1 = value; }
        }
        public OutputChannel OutputChannel2
        {
            get { return outputChannel2; }
            set { outputChannel2 = value; }
        }

        // Talk Back
        private bool talkBack;
        private int defaultTalkBackLevel;
        public bool TalkBack
        {
            get { return talkBack; }
            set { talkBack = value; }
        }
        /// <summary>
        /// Falls back to 60 both when LoadSettings gets no element and when the
        /// DefaultTalkBackLevel child is missing; LoadSettings checks no range on the parsed
        /// number.
        /// </summary>
        public int DefaultTalkBackLevel
        {
            get { return defaultTalkBackLevel; }
            set { defaultTalkBackLevel = value; }
        }

        // Input Channels
        public InputChannel InputChannel1 { get; set; }

        public InputChannel InputChannel2 { get; set; }

        /// <summary>
        /// Stored and read as the enum member's name, for example _1_dB, which is also the default.
        /// </summary>
        public IntensitySteps StepSize { get; set; }

        /// <summary>
        /// CD_Name, Track_Name and Fragment_Name become empty strings, not null, when LoadSettings
        /// finds no matching element.
        /// </summary>
        public string CD_Name { get; set; }

        public string Track_Name { get; set; }

        public string Fragment_Name { get; set; }

        public string ANL_Text_Start { get; set; }

        public string ANL_Text_MCL_Low { get; set; }

        public string ANL_Text_MCL_High { get; set; }

        public string ANL_Text_MCL { get; set; }

        public string ANL_Text_MCL_BNL { get; set; }

        /// <summary>
        /// A new list is built on every get, so changing the returned list does not touch the
        /// properties. The order is Start, MCL high, MCL low, MCL, BNL, so index 1 is
        /// ANL_Text_MCL_High and index 2 is ANL_Text_MCL_Low, the reverse of the property order.
        /// </summary>
        public List<string> ANL_Text
        {
            get { return new List<string>() { ANL_Text_Start, ANL_Text_MCL_High, ANL_Text_MCL_Low, ANL_Text_MCL, ANL_Text_MCL_BNL }; }
        }

        /// <summary>
        /// Only the keyboard settings are set here. The other settings keep their type defaults
        /// (null strings, false, 0) until LoadSettings runs, and passing null to LoadSettings is
        /// what assigns the built-in defaults.
        /// </summary>
        public ANLSetup()
        {
            AudiometerKeyboardSettings = new AudiometerKeyboardSettings(TestType.ANL);
        }

        /// <summary>
        /// A missing element gives that setting its default, so partial XML still loads. Text that
        /// is present but unreadable throws: enum values are parsed case-sensitively by member
        /// name, TalkBack uses bool.Parse and the level uses Int32.Parse. Settings assigned before
        /// the throw keep their new values.
        /// </summary>
        internal void LoadSettings(XmlElement parent) 
        {
            // With no element, every setting gets its default and the method returns before the
            // keyboard settings' Load, so those keep whatever state they already had.
            if(parent == null)
            {
                OutputChannel1 = OutputChannel.Biological;
                OutputChannel2 = OutputChannel.Simulated;
                TalkBack = false;
                DefaultTalkBackLevel = 60;
                InputChannel1 = InputChannel.Microphone;
                InputChannel2 = InputChannel.Disk1;
                StepSize = IntensitySteps._1_dB;
                CD_Name = "";
                Track_Name = "";
                Fragment_Name = "";
                // Default texts are read from the Resources class each time this branch or a
                // fallback runs.
                ANL_Text_Start = Resources.ANL_InstructionText_Start;
                ANL_Text_MCL_Low = Resources.ANL_InstructionText_MCL_Low;
                ANL_Text_MCL_High = Resources.ANL_InstructionText_MCL_High;
                ANL_Text_MCL = Resources.ANL_InstructionText_MCL;
                ANL_Text_MCL_BNL = Resources.ANL_InstructionText_BNL;
                return;
            }

            // Read output channel 1 settings
            if(XmlHelper.SelectSingleNode(parent, "OutputChannel1") != null)
                OutputChannel1 = (OutputChannel)Enum.Parse(typeof(OutputChannel),
                    XmlHelper.SelectSingleNode(parent, "OutputChannel1").InnerText, false);
            else
                OutputChannel1 = OutputChannel.Biological;

            // Read output channel 2 settings
            if (XmlHelper.SelectSingleNode(parent, "OutputChannel2") != null)
                OutputChannel2 = (OutputChannel)Enum.Parse(typeof(OutputChannel),
                    XmlHelper.SelectSingleNode(parent, "OutputChannel2").InnerText, false);
            else
                OutputChannel2 = OutputChannel.Simulated;

            // Read talk back settings
            if (XmlHelper.SelectSingleNode(parent, "TalkBack") != null)
                TalkBack = bool.Parse(XmlHelper.SelectSingleNode(parent, "TalkBack").InnerText);
            else
                TalkBack = false;

            // Read default talk back level settings
            if (XmlHelper.SelectSingleNode(parent, "DefaultTalkBackLevel") != null)
                DefaultTalkBackLevel = Int32.Parse(XmlHelper.SelectSingleNode(parent, "DefaultTalkBackLevel").InnerText);
            else
                DefaultTalkBackLevel = 60;

            // Read input channel 1 settings
            if (XmlHelper.SelectSingleNode(parent, "InputChannel1") != null)
                InputChannel1 = (InputChannel)Enum.Parse(typeof(InputChannel),
                    XmlHelper.SelectSingleNode(parent, "InputChannel1").InnerText, false);
            else
                InputChannel1 = InputChannel.Microphone;

            // Read input channel 2 settings
            if (XmlHelper.SelectSingleNode(parent, "InputChannel2") != null)
                InputChannel2 = (InputChannel)Enum.Parse(typeof(InputChannel),
                    XmlHelper.SelectSingleNode(parent, "InputChannel2").InnerText, false);
            else
                InputChannel2 = InputChannel.Disk1;

            // Read step size settings
            if (XmlHelper.SelectSingleNode(parent, "StepSize") != null)
                StepSize = (IntensitySteps)Enum.Parse(typeof(IntensitySteps),
                    XmlHelper.SelectSingleNode(parent, "StepSize").InnerText, false);
            else
                StepSize = IntensitySteps._1_dB;

            // Read cd and track settings
            if (XmlHelper.SelectSingleNode(parent, "CDName") != null)
                CD_Name = XmlHelper.SelectSingleNode(parent, "CDName").InnerText;
            else
                CD_Name = "";

            if (XmlHelper.SelectSingleNode(parent, "TrackName") != null)
                Track_Name = XmlHelper.SelectSingleNode(parent, "TrackName").InnerText;
            else
                Track_Name = "";

            // The fragment name is stored under the element Fragment, not FragmentName.
            if (XmlHelper.SelectSingleNode(parent, "Fragment") != null)
                Fragment_Name = XmlHelper.SelectSingleNode(parent, "Fragment").InnerText;
            else
                Fragment_Name = "";

            // Read instruction text settings
            if (XmlHelper.SelectSingleNode(parent, "StartText") != null)
                ANL_Text_Start = XmlHelper.SelectSingleNode(parent, "StartText").InnerText;
            else
                ANL_Text_Start = Resources.ANL_InstructionText_Start;

            // Element names here differ from the property names, e.g. MCLlowText for
            // ANL_Text_MCL_Low and BNLtext for ANL_Text_MCL_BNL, and must match the names written
            // in GetSettingsAsXml.
            if (XmlHelper.SelectSingleNode(parent, "MCLlowText") != null)
                ANL_Text_MCL_Low = XmlHelper.SelectSingleNode(parent, "MCLlowText").InnerText;
            else
                ANL_Text_MCL_Low = Resources.ANL_InstructionText_MCL_Low;

            if (XmlHelper.SelectSingleNode(parent, "MCLhighText") != null)
                ANL_Text_MCL_High = XmlHelper.SelectSingleNode(parent, "MCLhighText").InnerText;
            else
                ANL_Text_MCL_High = Resources.ANL_InstructionText_MCL_High;

            if (XmlHelper.SelectSingleNode(parent, "MCLtext") != null)
                ANL_Text_MCL = XmlHelper.SelectSingleNode(parent, "MCLtext").InnerText;
            else
                ANL_Text_MCL = Resources.ANL_InstructionText_MCL;

            if (XmlHelper.SelectSingleNode(parent, "BNLtext") != null)
                ANL_Text_MCL_BNL = XmlHelper.SelectSingleNode(parent, "BNLtext").InnerText;
            else
                ANL_Text_MCL_BNL = Resources.ANL_InstructionText_BNL;

            // The keyboard settings read from the same parent element as the ANL settings, so both
            // sets of child elements share that element.
            audiometerKeyboardSettings.Load(parent);
        }

        /// <summary>
        /// Writes values in the format LoadSettings reads, and enum values as their ToString names
        /// so the case-sensitive Enum.Parse reads them back. Returns the same parent element it was
        /// given.
        /// </summary>
        internal XmlElement GetSettingsAsXml(XmlElement parent)
        {
            XmlHelper.AddElement(parent, "OutputChannel1", OutputChannel1.ToString());
            XmlHelper.AddElement(parent, "OutputChannel2", OutputChannel2.ToString());

            // Written as true or false; bool.Parse in LoadSettings ignores case either way.
            XmlHelper.AddElement(parent, "TalkBack", TalkBack.ToString().ToLower());
            XmlHelper.AddElement(parent, "DefaultTalkBackLevel", DefaultTalkBackLevel.ToString());

            XmlHelper.AddElement(parent, "InputChannel1", InputChannel1.ToString());
            XmlHelper.AddElement(parent, "InputChannel2", InputChannel2.ToString());

            XmlHelper.AddElement(parent, "StepSize", StepSize.ToString());

            XmlHelper.AddElement(parent, "CDName", CD_Name);
            XmlHelper.AddElement(parent, "TrackName", Track_Name);
            XmlHelper.AddElement(parent, "Fragment", Fragment_Name);

            XmlHelper.AddElement(parent, "StartText", ANL_Text_Start);

            XmlHelper.AddElement(parent, "MCLlowText", ANL_Text_MCL_Low);
            XmlHelper.AddElement(parent, "MCLhighText", ANL_Text_MCL_High);
            XmlHelper.AddElement(parent, "MCLtext", ANL_Text_MCL);

            XmlHelper.AddElement(parent, "BNLtext", ANL_Text_MCL_BNL);

            // Saved last into the same parent, matching the order used in LoadSettings.
            audiometerKeyboardSettings.Save(parent);

            return parent;
        }

        public object Clone()
        {
            // The copy gets its own AudiometerKeyboardSettings. The remaining fields are strings
            // or value types.
            var clone = MemberwiseClone() as ANLSetup;
            clone.audiometerKeyboardSettings = (AudiometerKeyboardSettings)audiometerKeyboardSettings.Clone();
            return clone;
        }
    }
}
