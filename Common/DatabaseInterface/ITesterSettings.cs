using System.Xml;

namespace SELDAVEX.Common.DatabaseInterface
{
    /// <summary>Settings of a tester (user) that are kept by Id and stored as XML.</summary>
    public interface ITesterSettings
    {
        /// <summary>The Id the settings are kept under.</summary>
        string Id { get; }

        /// <summary>Reads the settings from their element.</summary>
        void Load(XmlElement rootElement);

        /// <summary>Adds the settings' element to parent.</summary>
        void Save(XmlElement parent);
    }
}
