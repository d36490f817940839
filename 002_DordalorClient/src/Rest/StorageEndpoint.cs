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
    public partial class StorageEndpoint : RestEntity
    {
        /// <summary>
        /// Distinct from Dordalor.Client.Rest.Storage.StorageEndpoint, which has other fields but
        /// the same element name.
        /// </summary>
        [DataMember(Order = 0)]
        public Guid Id;

        [DataMember(Order = 1)]
        public string Name;

        [DataMember(Order = 2)]
        public TransferHttpProtocolVersion TransferHttpProtocolVersion;

        /// <summary>
        /// Plain strings, unlike the Storage variant, where each URL is a nested StorageEndpointUrl
        /// entity.
        /// </summary>
        [DataMember(Order = 3)]
        public string[] Urls;

        [DataMember(Order = 4)]
        public AuthenticationMethod AuthenticationMethod;

        [DataMember(Order = 5)]
        public bool IsDefault;

        [DataMember(Order = 6)]
        public bool IsIrmEnabled;

        /// <summary>
        /// Same int type as RegionalOrchestrationLayer.Id.
        /// </summary>
        [DataMember(Order = 7)]
        public int RegionalOrchestrationLayerId;

        public StorageEndpoint()
            : base(null)
        {
        }

        public StorageEndpoint(XmlReader xmlReader)
            : base(xmlReader)
        {
            // Urls items are read as <string> elements inside <Urls>. WriteTo passes the same
            // wrapper and item names, so output reads back.
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"Id", () => Id = xmlReader.ReadElementContentAsGuid()},
                {"Name", () => Name = xmlReader.ReadElementContentAsString()},
                {"TransferHttpProtocolVersion", () => TransferHttpProtocolVersion = xmlReader.ReadElementContentAsEnum<TransferHttpProtocolVersion>()},
                {"Urls", () => Urls = XmlValueLists.ReadStrings(xmlReader, "string")},
                {"AuthenticationMethod", () => AuthenticationMethod = xmlReader.ReadElementContentAsEnum<AuthenticationMethod>()},
                {"IsDefault", () => IsDefault = xmlReader.ReadElementContentAsBoolean()},
                {"IsIrmEnabled", () => IsIrmEnabled = xmlReader.ReadElementContentAsBoolean()},
                {"RegionalOrchestrationLayerId", () => RegionalOrchestrationLayerId = xmlReader.ReadElementContentAsInt()},
            });
        }

        public static StorageEndpoint[] ReadStorageEndpoints(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "StorageEndpoint", reader => new StorageEndpoint(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "StorageEndpoint" : elementName))
            {
                XmlObjectWriter.WriteElement(xmlWriter, "Id", Id);
                XmlObjectWriter.WriteElement(xmlWriter, "Name", Name);
                // Enums are written by name through ToString, matching ReadElementContentAsEnum on
                // read.
                XmlObjectWriter.WriteElement(xmlWriter, "TransferHttpProtocolVersion", TransferHttpProtocolVersion.ToString());
                // Writes <Urls> with one <string> child per entry.
                XmlValueLists.WriteStrings(xmlWriter, "Urls", "string", Urls);
                XmlObjectWriter.WriteElement(xmlWriter, "AuthenticationMethod", AuthenticationMethod.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "IsDefault", IsDefault);
                XmlObjectWriter.WriteElement(xmlWriter, "IsIrmEnabled", IsIrmEnabled);
                XmlObjectWriter.WriteElement(xmlWriter, "RegionalOrchestrationLayerId", RegionalOrchestrationLayerId);
            }
        }
    }
}
