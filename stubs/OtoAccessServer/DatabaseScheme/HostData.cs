// Stands in for the OtoAccess host's database: clinic, user and clients held in memory, seeded from a data file.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;

namespace ZALNERO.Common.DatabaseScheme
{
    /// <summary>The host's data in memory.</summary>
    public class HostData
    {
        public ClinicRecord Clinic { get; private set; }
        public UserRecord User { get; private set; }
        public List<ClientRecord> Clients { get; } = new List<ClientRecord>();

        /// <summary>
        /// Reads the data file: attributes fill the record properties of the same name; a session's
        /// Settings element is its stored protocol, a test's text its base64 data.
        /// </summary>
        public static HostData Load(string path)
        {
            XElement root = XElement.Load(path);
            var data = new HostData { Clinic = Fill(new ClinicRecord(), root.Element("Clinic")), User = Fill(new UserRecord(), root.Element("User")) };
            foreach (XElement c in root.Elements("Client"))
            {
                ClientRecord client = Fill(new ClientRecord(), c);
                foreach (XElement s in c.Elements("Session"))
                {
                    SessionRecord session = Fill(new SessionRecord(), s);
                    XElement protocol = s.Element("Settings");
                    session.Protocol = protocol == null ? null : Encoding.UTF8.GetBytes(protocol.ToString());
                    session.TestList.AddRange(s.Elements("Test").Select(t => Fill(new MiaDatabaseNext.Test { Data = new MemoryStream(Convert.FromBase64String(t.Value)) }, t)));
                    client.Sessions.Add(session);
                }
                data.Clients.Add(client);
            }
            return data;
        }

        private static T Fill<T>(T record, XElement element)
        {
            foreach (XAttribute attribute in element.Attributes())
            {
                PropertyInfo property = typeof(T).GetProperty(attribute.Name.LocalName);
                property.SetValue(record, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(attribute.Value));
            }
            return record;
        }
    }
}
