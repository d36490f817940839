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
    public partial class Status : RestEntity
    {
        [DataMember(Order = 0)]
        public int Syncpoint;

        [DataMember(Order = 1)]
        public int Download;

        [DataMember(Order = 2)]
        public bool Interval;

        [DataMember(Order = 3)]
        public int Policy;

        [DataMember(Order = 4)]
        public int RemoteWipeSyncpoints;

        [DataMember(Order = 5)]
        public string MappedSyncpointStatus;

        public Status()
            : base(null)
        {
        }

        public Status(XmlReader xmlReader)
            : base(xmlReader)
        {
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"Syncpoint", () => Syncpoint = xmlReader.ReadElementContentAsInt()},
                {"Download", () => Download = xmlReader.ReadElementContentAsInt()},
                {"Interval", () => Interval = xmlReader.ReadElementContentAsBoolean()},
                {"Policy", () => Policy = xmlReader.ReadElementContentAsInt()},
                {"RemoteWipeSyncpoints", () => RemoteWipeSyncpoints = xmlReader.ReadElementContentAsInt()},
                {"MappedSyncpointStatus", () => MappedSyncpointStatus = xmlReader.ReadElementContentAsString()},
            });
        }

        public static Status[] ReadStatuses(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "Status", reader => new Status(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "Status" : elementName))
            {
                XmlObjectWriter.WriteElement(xmlWriter, "Syncpoint", Syncpoint);
                XmlObjectWriter.WriteElement(xmlWriter, "Download", Download);
                XmlObjectWriter.WriteElement(xmlWriter, "Interval", Interval);
                XmlObjectWriter.WriteElement(xmlWriter, "Policy", Policy);
                XmlObjectWriter.WriteElement(xmlWriter, "RemoteWipeSyncpoints", RemoteWipeSyncpoints);
                XmlObjectWriter.WriteElement(xmlWriter, "MappedSyncpointStatus", MappedSyncpointStatus);
            }
        }
    }
}
