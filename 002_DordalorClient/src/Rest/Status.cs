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
        public bool Syncpoint;

        [DataMember(Order = 1)]
        public bool Download;

        [DataMember(Order = 2)]
        public int Interval;

        [DataMember(Order = 3)]
        public bool Policy;

        [DataMember(Order = 4)]
        public bool RemoteWipeSyncpoints;

        [DataMember(Order = 5)]
        public string MappedSyncpointStatus;

        /// <summary>
        /// Null when no MaxBatchSize element was read. WriteTo then leaves the element out, so null
        /// round-trips.
        /// </summary>
        [DataMember(Order = 6)]
        public int? MaxBatchSize;

        public Status()
            : base(null)
        {
        }

        public Status(XmlReader xmlReader)
            : base(xmlReader)
        {
            // The nullable reader is used only for MaxBatchSize. Every other element here is read
            // as a plain value.
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"Syncpoint", () => Syncpoint = xmlReader.ReadElementContentAsBoolean()},
                {"Download", () => Download = xmlReader.ReadElementContentAsBoolean()},
                {"Interval", () => Interval = xmlReader.ReadElementContentAsInt()},
                {"Policy", () => Policy = xmlReader.ReadElementContentAsBoolean()},
                {"RemoteWipeSyncpoints", () => RemoteWipeSyncpoints = xmlReader.ReadElementContentAsBoolean()},
                {"MappedSyncpointStatus", () => MappedSyncpointStatus = xmlReader.ReadElementContentAsString()},
                {"MaxBatchSize", () => MaxBatchSize = xmlReader.ReadElementContentAsNullableInt()},
            });
        }

        public static Status[] ReadStatuses(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "Status", reader => new Status(reader));
        }

        /// <summary>
        /// The first six fields are always written, so zero or false values still appear as
        /// elements.
        /// </summary>
        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "Status" : elementName))
            {
                // Element order matches the DataMember Order values.
                XmlObjectWriter.WriteElement(xmlWriter, "Syncpoint", Syncpoint);
                XmlObjectWriter.WriteElement(xmlWriter, "Download", Download);
                XmlObjectWriter.WriteElement(xmlWriter, "Interval", Interval);
                XmlObjectWriter.WriteElement(xmlWriter, "Policy", Policy);
                XmlObjectWriter.WriteElement(xmlWriter, "RemoteWipeSyncpoints", RemoteWipeSyncpoints);
                XmlObjectWriter.WriteElement(xmlWriter, "MappedSyncpointStatus", MappedSyncpointStatus);
                // Only a set MaxBatchSize is written. A value of 0 is still written, since only
                // null is omitted.
                if (MaxBatchSize.HasValue) XmlObjectWriter.WriteElement(xmlWriter, "MaxBatchSize", MaxBatchSize.Value);
            }
        }
    }
}
