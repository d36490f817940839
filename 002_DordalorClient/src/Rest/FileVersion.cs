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
    public partial class FileVersion : RestEntity
    {
        [DataMember(Order = 0)]
        public long SyncpointId;

        [DataMember(Order = 1)]
        public long Id;

        [DataMember(Order = 2)]
        public string UserName;

        [DataMember(Order = 3)]
        public string DataSourceName;

        /// <summary>
        /// A plain int. Its values are not mapped to any enum on read or write.
        /// </summary>
        [DataMember(Order = 4)]
        public int Action;

        [DataMember(Order = 5)]
        public long Length;

        /// <summary>
        /// Text as received, not a number or duration.
        /// </summary>
        [DataMember(Order = 6)]
        public string RevisionAge;

        /// <summary>
        /// Null when the element is absent, and then left out by WriteTo. UserName is a separate
        /// string and is not filled from it.
        /// </summary>
        [DataMember(Order = 7)]
        public User User;

        [DataMember(Order = 8)]
        public string DateAddedUtc;

        public FileVersion()
            : base(null)
        {
        }

        public FileVersion(XmlReader xmlReader)
            : base(xmlReader)
        {
            // In the type argument, Action still names System.Action, because type-name lookup
            // skips the int field of the same name. Inside the lambdas, Action means the field.
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"SyncpointId", () => SyncpointId = xmlReader.ReadElementContentAsLong()},
                {"Id", () => Id = xmlReader.ReadElementContentAsLong()},
                {"UserName", () => UserName = xmlReader.ReadElementContentAsString()},
                {"DataSourceName", () => DataSourceName = xmlReader.ReadElementContentAsString()},
                {"Action", () => Action = xmlReader.ReadElementContentAsInt()},
                {"Length", () => Length = xmlReader.ReadElementContentAsLong()},
                {"RevisionAge", () => RevisionAge = xmlReader.ReadElementContentAsString()},
                {"User", () => User = new User(xmlReader)},
                {"DateAddedUtc", () => DateAddedUtc = xmlReader.ReadElementContentAsString()},
            });
        }

        public static FileVersion[] ReadFileVersions(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "FileVersion", reader => new FileVersion(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "FileVersion" : elementName))
            {
                XmlObjectWriter.WriteElement(xmlWriter, "SyncpointId", SyncpointId);
                XmlObjectWriter.WriteElement(xmlWriter, "Id", Id);
                XmlObjectWriter.WriteElement(xmlWriter, "UserName", UserName);
                XmlObjectWriter.WriteElement(xmlWriter, "DataSourceName", DataSourceName);
                XmlObjectWriter.WriteElement(xmlWriter, "Action", Action);
                XmlObjectWriter.WriteElement(xmlWriter, "Length", Length);
                XmlObjectWriter.WriteElement(xmlWriter, "RevisionAge", RevisionAge);
                User?.WriteTo(xmlWriter, "User");
                XmlObjectWriter.WriteElement(xmlWriter, "DateAddedUtc", DateAddedUtc);
            }
        }
    }
}
