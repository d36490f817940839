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
    public partial class Quota : RestEntity
    {
        /// <summary>
        /// Byte counts are longs, so values above 2,147,483,647 bytes fit; they are carried as is,
        /// with no check that ActiveBytes, PreviousVersionBytes and DeletedBytes stay within
        /// StorageCapacityInBytes.
        /// </summary>
        [DataMember(Order = 0)]
        public long ActiveBytes;

        [DataMember(Order = 1)]
        public long AvailableBytes;

        /// <summary>
        /// Guid fields are always written; an unset one goes out as the default Guid rather than
        /// being left out.
        /// </summary>
        [DataMember(Order = 2)]
        public Guid StorageEndpointId;

        [DataMember(Order = 3)]
        public int RegionalOrchestrationLayerId;

        [DataMember(Order = 4)]
        public long PreviousVersionBytes;

        [DataMember(Order = 5)]
        public long DeletedBytes;

        [DataMember(Order = 6)]
        public Guid UserId;

        /// <summary>
        /// QuotaOwnership and QuotaAllocationType are enums written by member name, so renaming a
        /// member changes the wire format.
        /// </summary>
        [DataMember(Order = 7)]
        public QuotaOwnership QuotaOwnership;

        [DataMember(Order = 8)]
        public QuotaAllocationType QuotaAllocationType;

        /// <summary>
        /// StorageCapacityInBytes and AvailableBytes are separate elements; neither is computed
        /// here from the other or from the used byte counts.
        /// </summary>
        [DataMember(Order = 9)]
        public long StorageCapacityInBytes;

        public Quota()
            : base(null)
        {
        }

        /// <summary>
        /// Fields are set only inside these actions, so a field whose action does not run keeps its
        /// default: 0 for counts, the default Guid, the default enum value.
        /// </summary>
        public Quota(XmlReader xmlReader)
            : base(xmlReader)
        {
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"ActiveBytes", () => ActiveBytes = xmlReader.ReadElementContentAsLong()},
                {"AvailableBytes", () => AvailableBytes = xmlReader.ReadElementContentAsLong()},
                {"StorageEndpointId", () => StorageEndpointId = xmlReader.ReadElementContentAsGuid()},
                {"RegionalOrchestrationLayerId", () => RegionalOrchestrationLayerId = xmlReader.ReadElementContentAsInt()},
                {"PreviousVersionBytes", () => PreviousVersionBytes = xmlReader.ReadElementContentAsLong()},
                {"DeletedBytes", () => DeletedBytes = xmlReader.ReadElementContentAsLong()},
                {"UserId", () => UserId = xmlReader.ReadElementContentAsGuid()},
                {"QuotaOwnership", () => QuotaOwnership = xmlReader.ReadElementContentAsEnum<QuotaOwnership>()},
                {"QuotaAllocationType", () => QuotaAllocationType = xmlReader.ReadElementContentAsEnum<QuotaAllocationType>()},
                {"StorageCapacityInBytes", () => StorageCapacityInBytes = xmlReader.ReadElementContentAsLong()},
            });
        }

        public static Quota[] ReadQuotas(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "Quota", reader => new Quota(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "Quota" : elementName))
            {
                XmlObjectWriter.WriteElement(xmlWriter, "ActiveBytes", ActiveBytes);
                XmlObjectWriter.WriteElement(xmlWriter, "AvailableBytes", AvailableBytes);
                XmlObjectWriter.WriteElement(xmlWriter, "StorageEndpointId", StorageEndpointId);
                XmlObjectWriter.WriteElement(xmlWriter, "RegionalOrchestrationLayerId", RegionalOrchestrationLayerId);
                XmlObjectWriter.WriteElement(xmlWriter, "PreviousVersionBytes", PreviousVersionBytes);
                XmlObjectWriter.WriteElement(xmlWriter, "DeletedBytes", DeletedBytes);
                XmlObjectWriter.WriteElement(xmlWriter, "UserId", UserId);
                XmlObjectWriter.WriteElement(xmlWriter, "QuotaOwnership", QuotaOwnership.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "QuotaAllocationType", QuotaAllocationType.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "StorageCapacityInBytes", StorageCapacityInBytes);
            }
        }
    }
}
