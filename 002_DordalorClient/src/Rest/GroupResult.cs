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
    public partial class GroupResult : RestEntity
    {
        /// <summary>
        /// A summary row for a group, with counts and strings instead of nested objects. Id is a
        /// long here, unlike Group.Id.
        /// </summary>
        [DataMember(Order = 0)]
        public long Id;

        [DataMember(Order = 1)]
        public string Name;

        /// <summary>
        /// Null means no count was given. It is written only when it has a value.
        /// </summary>
        [DataMember(Order = 2)]
        public int? MembersCount;

        [DataMember(Order = 3)]
        public int? SharedFoldersCount;

        [DataMember(Order = 4)]
        public string Storage;

        [DataMember(Order = 5)]
        public string PolicySet;

        [DataMember(Order = 6)]
        public string GroupGuid;

        /// <summary>
        /// For building a result in code; the base gets no reader.
        /// </summary>
        public GroupResult()
            : base(null)
        {
        }

        public GroupResult(XmlReader xmlReader)
            : base(xmlReader)
        {
            // The two counts use the nullable-int reader and stay null when their elements are
            // absent.
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"Id", () => Id = xmlReader.ReadElementContentAsLong()},
                {"Name", () => Name = xmlReader.ReadElementContentAsString()},
                {"MembersCount", () => MembersCount = xmlReader.ReadElementContentAsNullableInt()},
                {"SharedFoldersCount", () => SharedFoldersCount = xmlReader.ReadElementContentAsNullableInt()},
                {"Storage", () => Storage = xmlReader.ReadElementContentAsString()},
                {"PolicySet", () => PolicySet = xmlReader.ReadElementContentAsString()},
                {"GroupGuid", () => GroupGuid = xmlReader.ReadElementContentAsString()},
            });
        }

        public static GroupResult[] ReadGroupResults(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "GroupResult", reader => new GroupResult(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "GroupResult" : elementName))
            {
                XmlObjectWriter.WriteElement(xmlWriter, "Id", Id);
                XmlObjectWriter.WriteElement(xmlWriter, "Name", Name);
                // Counts without a value are skipped rather than written as zero, so a null
                // survives a write and a read.
                if (MembersCount.HasValue) XmlObjectWriter.WriteElement(xmlWriter, "MembersCount", MembersCount.Value);
                if (SharedFoldersCount.HasValue) XmlObjectWriter.WriteElement(xmlWriter, "SharedFoldersCount", SharedFoldersCount.Value);
                // Storage, PolicySet and GroupGuid are written even when null. They are plain
                // strings and are not parsed on read.
                XmlObjectWriter.WriteElement(xmlWriter, "Storage", Storage);
                XmlObjectWriter.WriteElement(xmlWriter, "PolicySet", PolicySet);
                XmlObjectWriter.WriteElement(xmlWriter, "GroupGuid", GroupGuid);
            }
        }
    }
}
