using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Security;
using System.Xml;
using Dordalor.Client.Rest.DAS;
using Dordalor.Client.Serializers;

namespace Dordalor.Client.Rest
{
    [DataContract(Namespace = "")]
    public partial class LinkUsage : RestEntity
    {
        /// <summary>
        /// Download use of one link by one user: the count, the last time and the last address.
        /// </summary>
        [DataMember(Order = 0)]
        public User User;

        [DataMember(Order = 1)]
        public int NumDownloads;

        [DataMember(Order = 2)]
        public DateTime LastDownloadDateUtc;

        /// <summary>
        /// Kept as text. Nothing parses or checks it as an address.
        /// </summary>
        [DataMember(Order = 3)]
        public string LastDownloadIpAddress;

        public LinkUsage()
            : base(null)
        {
        }

        /// <summary>
        /// A missing User leaves null, a missing date leaves DateTime.MinValue and a missing count
        /// leaves zero.
        /// </summary>
        public LinkUsage(XmlReader xmlReader)
            : base(xmlReader)
        {
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"User", () => User = new User(xmlReader)},
                {"NumDownloads", () => NumDownloads = xmlReader.ReadElementContentAsInt()},
                {"LastDownloadDateUtc", () => LastDownloadDateUtc = xmlReader.ReadElementContentAsDateTime()},
                {"LastDownloadIpAddress", () => LastDownloadIpAddress = xmlReader.ReadElementContentAsString()},
            });
        }

        public static LinkUsage[] ReadLinkUsages(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "LinkUsage", reader => new LinkUsage(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "LinkUsage" : elementName))
            {
                // A null User is omitted, while the count, date and address are always written.
                User?.WriteTo(xmlWriter, "User");
                XmlObjectWriter.WriteElement(xmlWriter, "NumDownloads", NumDownloads);
                XmlObjectWriter.WriteElement(xmlWriter, "LastDownloadDateUtc", LastDownloadDateUtc);
                XmlObjectWriter.WriteElement(xmlWriter, "LastDownloadIpAddress", LastDownloadIpAddress);
            }
        }
    }
}
