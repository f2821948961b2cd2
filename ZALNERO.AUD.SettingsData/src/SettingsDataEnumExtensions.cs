/*
 * Reads and writes application settings stored as child elements named after SettingsDataEnum
 * members. A getter looks up the child by the member's name and, when it is absent, creates it
 * holding the member's default text from GetDefaultValueAsString, so reading a missing setting
 * also adds it to the element. The typed getters parse that text as an enum, a bool or a Guid.
 * SaveData swaps a new element in for an existing one or appends it.
 */
using ZALNERO.AUD.AUDCommon.Enums;
using ZALNERO.Common.XmlTools;
using System;
using System.Xml;

namespace ZALNERO.AUD.SettingsData
{
    public static class SettingsDataEnumExtensions
    {

        /// <summary>
        /// Looks up by the enum name but never checks newElement's own name. newElement must come
        /// from the same XmlDocument as elem, or ReplaceChild and AppendChild throw
        /// ArgumentException.
        /// </summary>
        public static void SaveData(this XmlElement elem, SettingsDataEnum settingsEnum, XmlElement newElement)
        {
            XmlElement elementToRemove = XmlHelper.SelectSingleNode(elem, settingsEnum.ToString());
            if (elementToRemove != null)
                elem.ReplaceChild(newElement, elementToRemove);
            else
                elem.AppendChild(newElement);
        }

        public static XmlElement GetSettingAsXmlElement(this XmlElement elem, SettingsDataEnum settingsEnum)
        {
            if (XmlHelper.SelectSingleNode(elem, settingsEnum.ToString()) != null)
                return XmlHelper.SelectSingleNode(elem, settingsEnum.ToString());
            else
            {
                var elCreated = XmlHelper.AddElement(elem, settingsEnum.ToString(), settingsEnum.GetDefaultValueAsString());

                // These two start with no content at all: RemoveAll drops any text and attributes
                // the default put in.
                if (settingsEnum == SettingsDataEnum.FactoryProtocolPrintTemplates || settingsEnum == SettingsDataEnum.HiddenProtocols)
                    elCreated.RemoveAll(); //may have a default value in it

                return elCreated;
            }
        }

        /// <summary>
        /// Returns the element's text, which for a just-created element is the default; e.g. a
        /// missing FilterMode yields Filter_Through_SP_PC.
        /// </summary>
        public static string GetSettingAsString(this XmlElement elem, SettingsDataEnum settingsEnum)
        {
            XmlElement xmlElement = elem.GetSettingAsXmlElement(settingsEnum);

            if (xmlElement != null)
                return xmlElement.InnerText;

            XmlHelper.AddElement(elem, settingsEnum.ToString(), settingsEnum.GetDefaultValueAsString());

            return settingsEnum.GetDefaultValueAsString();
        }

        /// <summary>
        /// Enum.Parse is case-sensitive here and throws ArgumentException when the text is not a
        /// member name of T; e.g. Filter_Through_SP_PC parses back to that FilterMode member.
        /// </summary>
        public static T GetSettingAsEnum<T>(this XmlElement elem, SettingsDataEnum settingsEnum)
        {
            if (elem.GetSettingAsXmlElement(settingsEnum) != null)
                return (T)(Enum.Parse(typeof(T), elem.GetSettingAsString(settingsEnum)));

            return (T)(Enum.Parse(typeof(T), settingsEnum.GetDefaultValueAsString()));


        }

        /// <summary>
        /// XmlConvert.ToBoolean accepts only true, false, 1 or 0 in lowercase, with surrounding
        /// whitespace allowed, so stored text such as True throws FormatException. The false
        /// defaults fit this form.
        /// </summary>
        public static bool GetSettingAsBool(this XmlElement elem, SettingsDataEnum settingsEnum)
        {
            if (elem.GetSettingAsXmlElement(settingsEnum) != null)
                return XmlConvert.ToBoolean(elem.GetSettingAsString(settingsEnum));

            return XmlConvert.ToBoolean(settingsEnum.GetDefaultValueAsString());


        }



        /// <summary>
        /// new Guid throws FormatException when the stored text is not in a Guid format.
        /// </summary>
        public static Guid GetSettingAsGuid(this XmlElement elem, SettingsDataEnum settingsEnum)
        {
            if (elem.GetSettingAsXmlElement(settingsEnum) != null)
                return new Guid(elem.GetSettingAsString(settingsEnum));
            else
            {
                XmlHelper.AddElement(elem, settingsEnum.ToString(), settingsEnum.GetDefaultValueAsString());

                return new Guid(settingsEnum.GetDefaultValueAsString());
            }
        }



        /// <summary>
        /// Unlisted members fall to the default branch and also get an empty string. The flag
        /// settings use lowercase false so that GetSettingAsBool can parse them.
        /// </summary>
        public static string GetDefaultValueAsString(this SettingsDataEnum settingsEnum)
        {
            switch (settingsEnum)
            {
                case SettingsDataEnum.PCShortCutKeys:
                case SettingsDataEnum.ReportTemplates:
                case SettingsDataEnum.HiddenIconsAUD:
                case SettingsDataEnum.ShortCut:
                case SettingsDataEnum.Key:
                case SettingsDataEnum.Value:
                case SettingsDataEnum.SymbolScheme:
                case SettingsDataEnum.SoundFileFolder:
                    return "";
                case SettingsDataEnum.MonitorOnSpeaker:
                case SettingsDataEnum.AkuWinCompatibility:
                case SettingsDataEnum.ProtectSettings:
                case SettingsDataEnum.ShowInsertsSymbolsAsPhoneSymbols:
                    return "false";
                case SettingsDataEnum.LastActiveProtocol:
                    return Guid.Empty.ToString();
                case SettingsDataEnum.FilterMode:
                    return FilterMode.Filter_Through_SP_PC.ToString();
                default:
                    return "";

            }


        }


    }
}
