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
    public partial class Event : RestEntity
    {
        [DataMember(Order = 0)]
        public long Id;

        [DataMember(Order = 1)]
        public string Type;

        [DataMember(Order = 2)]
        public long SyncPointId;

        /// <summary>
        /// File and Folder are nested entities. Either one stays null when its element is absent,
        /// and WriteTo then leaves it out.
        /// </summary>
        [DataMember(Order = 3)]
        public File File;

        [DataMember(Order = 4)]
        public Folder Folder;

        /// <summary>
        /// Carried as a raw long, with no conversion on either read or write.
        /// </summary>
        [DataMember(Order = 5)]
        public long EventDate;

        public Event()
            : base(null)
        {
        }

        public Event(XmlReader xmlReader)
            : base(xmlReader)
        {
            // The File and Folder entries hand this reader to those constructors, which have to
            // leave it past their end tags before the next sibling is read.
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"Id", () => Id = xmlReader.ReadElementContentAsLong()},
                {"Type", () => Type = xmlReader.ReadElementContentAsString()},
                {"SyncPointId", () => SyncPointId = xmlReader.ReadElementContentAsLong()},
                {"File", () => File = new File(xmlReader)},
                {"Folder", () => Folder = new Folder(xmlReader)},
                {"EventDate", () => EventDate = xmlReader.ReadElementContentAsLong()},
            });
        }

        public static Event[] ReadEvents(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "Event", reader => new Event(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "Event" : elementName))
            {
                XmlObjectWriter.WriteElement(xmlWriter, "Id", Id);
                XmlObjectWriter.WriteElement(xmlWriter, "Type", Type);
                XmlObjectWriter.WriteElement(xmlWriter, "SyncPointId", SyncPointId);
                File?.WriteTo(xmlWriter, "File");
                Folder?.WriteTo(xmlWriter, "Folder");
                XmlObjectWriter.WriteElement(xmlWriter, "EventDate", EventDate);
            }
        }
    }
}
