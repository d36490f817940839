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
    public partial class GlobalFile : RestEntity
    {
        [DataMember(Order = 0)]
        public string Hash;

        [DataMember(Order = 1)]
        public long Length;

        /// <summary>
        /// Read with ReadElementContentAsBoolean, which accepts xs:boolean text such as true,
        /// false, 1 or 0.
        /// </summary>
        [DataMember(Order = 2)]
        public bool Stored;

        [DataMember(Order = 3)]
        public Guid StorageEndpointId;

        public GlobalFile()
            : base(null)
        {
        }

        public GlobalFile(XmlReader xmlReader)
            : base(xmlReader)
        {
            // StorageEndpointId goes through Guid.Parse, which throws FormatException on empty or
            // malformed text, so a bad value fails the whole read.
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"Hash", () => Hash = xmlReader.ReadElementContentAsString()},
                {"Length", () => Length = xmlReader.ReadElementContentAsLong()},
                {"Stored", () => Stored = xmlReader.ReadElementContentAsBoolean()},
                {"StorageEndpointId", () => StorageEndpointId = Guid.Parse(xmlReader.ReadElementContentAsString())},
            });
        }

        public static GlobalFile[] ReadGlobalFiles(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "GlobalFile", reader => new GlobalFile(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "GlobalFile" : elementName))
            {
                XmlObjectWriter.WriteElement(xmlWriter, "Hash", Hash);
                XmlObjectWriter.WriteElement(xmlWriter, "Length", Length);
                XmlObjectWriter.WriteElement(xmlWriter, "Stored", Stored);
                XmlObjectWriter.WriteElement(xmlWriter, "StorageEndpointId", StorageEndpointId);
            }
        }
    }
}
