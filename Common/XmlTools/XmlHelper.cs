using System;
using System.Globalization;
using System.Text;
using System.Xml;

namespace ZALNERO.Common.XmlTools
{
    /// <summary>
    /// Helpers for reading and writing settings XML. Every reader accepts a null element and then
    /// gives null or the default, so optional sections can be read without checks.
    /// </summary>
    public static class XmlHelper
    {
        /// <summary>Creates a document holding only a root element of the given name.</summary>
        public static XmlDocument CreateDocument(string rootName)
        {
            var document = new XmlDocument();
            document.AppendChild(document.CreateElement(rootName));
            return document;
        }

        /// <summary>Appends a new empty child element and returns it.</summary>
        public static XmlElement AddElement(this XmlElement parent, string name)
        {
            return (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement(name));
        }

        /// <summary>Appends a new child element holding text; a null text leaves it empty.</summary>
        public static XmlElement AddElement(this XmlElement parent, string name, string text)
        {
            XmlElement element = parent.AddElement(name);
            if (text != null)
                element.InnerText = text;
            return element;
        }

        /// <summary>Returns the first child element of the given name, adding it if there is none.</summary>
        public static XmlElement AutoGetElement(this XmlElement parent, string name)
        {
            return parent[name] ?? parent.AddElement(name);
        }

        /// <summary>Sets an attribute.</summary>
        public static void AddAttribute(this XmlElement element, string name, string value)
        {
            element.SetAttribute(name, value);
        }

        /// <summary>Sets an attribute to an integer in invariant form.</summary>
        public static void WriteAttribute(this XmlElement element, string name, int value)
        {
            element.SetAttribute(name, XmlConvert.ToString(value));
        }

        /// <summary>The first element the xpath selects, or null (also for a null element).</summary>
        public static XmlElement SelectSingleNode(this XmlElement element, string xpath)
        {
            return element?.SelectSingleNode(xpath) as XmlElement;
        }

        /// <summary>The nodes the xpath selects, or null for a null element.</summary>
        public static XmlNodeList SelectNodes(this XmlElement element, string xpath)
        {
            return element?.SelectNodes(xpath);
        }

        /// <summary>A value as text, or nullText when it has none.</summary>
        public static string WriteValue<T>(T? value, string nullText) where T : struct
        {
            return value.HasValue ? ToText(value.Value) : nullText;
        }

        /// <summary>Stores a value as the text of the child element of the given name.</summary>
        public static void WriteValue<T>(this XmlElement parent, string name, T value)
        {
            parent.AutoGetElement(name).InnerText = ToText(value);
        }

        /// <summary>
        /// Reads the text the xpath selects as T (enum by name, bool, number, or their nullable
        /// forms, where empty text reads as null). A missing node or element gives defaultValue.
        /// </summary>
        public static T ReadValue<T>(this XmlElement element, string xpath, T defaultValue)
        {
            XmlNode node = element?.SelectSingleNode(xpath);
            if (node == null)
                return defaultValue;
            string text = node.InnerText.Trim();
            Type type = Nullable.GetUnderlyingType(typeof(T));
            if (type != null && text.Length == 0)
                return default(T);
            type = type ?? typeof(T);
            if (type.IsEnum)
                return (T)Enum.Parse(type, text);
            if (type == typeof(bool))
                return (T)(object)XmlConvert.ToBoolean(text.ToLowerInvariant());
            return (T)Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        /// <summary>The first length bytes of data as hexBinary text.</summary>
        public static string ToStringFromHexBinary(byte[] data, int length)
        {
            var text = new StringBuilder(length * 2);
            for (int i = 0; i < length; i++)
                text.Append(data[i].ToString("X2", CultureInfo.InvariantCulture));
            return text.ToString();
        }

        /// <summary>The bytes of the element's hexBinary text.</summary>
        public static byte[] ToHexBinary(XmlElement element)
        {
            string text = element.InnerText.Trim();
            var data = new byte[text.Length / 2];
            for (int i = 0; i < data.Length; i++)
                data[i] = byte.Parse(text.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return data;
        }

        private static string ToText(object value)
        {
            if (value is bool)
                return XmlConvert.ToString((bool)value);
            return (value as IFormattable)?.ToString(null, CultureInfo.InvariantCulture) ?? value.ToString();
        }
    }
}
