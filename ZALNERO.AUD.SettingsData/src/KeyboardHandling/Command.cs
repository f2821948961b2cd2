using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ZALNERO.AUD.AUDCommon.Enums;
using ZALNERO.Common.XmlTools;

namespace ZALNERO.AUD.SettingsData.KeyboardHandling
{
    /// <summary>
    /// A command bound to a key, with the ordered alternative commands ("iterators") the key can
    /// step through. Stored as a Command element: the id in its name attribute, each iterator in
    /// an Iterator child.
    /// </summary>
    public class Command
    {
        private readonly List<CommandIds> iterators = new List<CommandIds>();

        public Command(CommandIds id)
        {
            Id = id;
        }

        public Command(CommandIds id, IEnumerable<CommandIds> iterators) : this(id)
        {
            this.iterators.AddRange(iterators);
        }

        public Command(XmlElement commandXml)
            : this((CommandIds)Enum.Parse(typeof(CommandIds), commandXml.GetAttribute("name")),
                   XmlHelper.SelectNodes(commandXml, "Iterator").Cast<XmlNode>()
                       .Select(node => (CommandIds)Enum.Parse(typeof(CommandIds), node.InnerText)))
        {
        }

        public CommandIds Id { get; }

        /// <summary>The alternatives in their order, without the command's own id.</summary>
        public IEnumerable<CommandIds> Iterators
        {
            get { return iterators; }
        }

        public event Action<CommandIds> IteratorAdded;

        public event Action<CommandIds> IteratorRemoved;

        /// <summary>Appends this command as a Command element to the key element.</summary>
        public void SaveTo(XmlElement keyXml)
        {
            XmlElement commandXml = XmlHelper.AddElement(keyXml, "Command");
            XmlHelper.AddAttribute(commandXml, "name", Id.ToString());
            foreach (var iterator in iterators)
                XmlHelper.AddElement(commandXml, "Iterator", iterator.ToString());
        }
    }
}
