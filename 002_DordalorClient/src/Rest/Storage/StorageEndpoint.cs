using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Security;
using System.Xml;
using Dordalor.Client.Rest.DAS;
using Dordalor.Client.Serializers;

namespace Dordalor.Client.Rest.Storage
{
    [DataContract(Namespace = "")]
    public partial class StorageEndpoint : RestEntity
    {
        /// <summary>
        /// This StorageEndpoint, in the Storage namespace, differs from
        /// Dordalor.Client.Rest.StorageEndpoint. Both use the element name "StorageEndpoint", so
        /// the element name alone does not tell them apart.
        /// </summary>
        [DataMember(Order = 0)]
        public Guid Id;

        [DataMember(Order = 1)]
        public string Name;

        [DataMember(Order = 2)]
        public string Description;

        [DataMember(Order = 3)]
        public Guid CompanyId;

        /// <summary>
        /// Carried as an int, not a bool, so it is read and written as a number.
        /// </summary>
        [DataMember(Order = 4)]
        public int Active;

        [DataMember(Order = 5)]
        public StorageEndpointUrl[] Urls;

        [DataMember(Order = 6)]
        public int Version;

        [DataMember(Order = 7)]
        public int SizeGb;

        /// <summary>
        /// An int here, while SyncPoint carries a field of the same name as a bool. The two are
        /// parsed differently.
        /// </summary>
        [DataMember(Order = 8)]
        public int RequiresStorageAuthentication;

        [DataMember(Order = 9)]
        public UserStoragePasswordStatus UserStoragePasswordStatus;

        [DataMember(Order = 10)]
        public bool Default;

        [DataMember(Order = 11)]
        public StorageEndpointRms IrmRmsOption;

        /// <summary>
        /// A float, read with ReadElementContentAsFloat and written through XmlConvert.
        /// </summary>
        [DataMember(Order = 12)]
        public float ProtocolVersion;

        public StorageEndpoint()
            : base(null)
        {
        }

        public StorageEndpoint(XmlReader xmlReader)
            : base(xmlReader)
        {
            // Urls is a wrapper whose items are <StorageEndpointUrl> elements, each read as its
            // own entity.
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"Id", () => Id = xmlReader.ReadElementContentAsGuid()},
                {"Name", () => Name = xmlReader.ReadElementContentAsString()},
                {"Description", () => Description = xmlReader.ReadElementContentAsString()},
                {"CompanyId", () => CompanyId = xmlReader.ReadElementContentAsGuid()},
                {"Active", () => Active = xmlReader.ReadElementContentAsInt()},
                {"Urls", () => Urls = ReadEntities(xmlReader, "StorageEndpointUrl", r => new StorageEndpointUrl(r))},
                {"Version", () => Version = xmlReader.ReadElementContentAsInt()},
                {"SizeGb", () => SizeGb = xmlReader.ReadElementContentAsInt()},
                {"RequiresStorageAuthentication", () => RequiresStorageAuthentication = xmlReader.ReadElementContentAsInt()},
                {"UserStoragePasswordStatus", () => UserStoragePasswordStatus = xmlReader.ReadElementContentAsEnum<UserStoragePasswordStatus>()},
                {"Default", () => Default = xmlReader.ReadElementContentAsBoolean()},
                {"IrmRmsOption", () => IrmRmsOption = xmlReader.ReadElementContentAsEnum<StorageEndpointRms>()},
                {"ProtocolVersion", () => ProtocolVersion = xmlReader.ReadElementContentAsFloat()},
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
                XmlObjectWriter.WriteElement(xmlWriter, "Description", Description);
                XmlObjectWriter.WriteElement(xmlWriter, "CompanyId", CompanyId);
                XmlObjectWriter.WriteElement(xmlWriter, "Active", Active);
                // Null Urls writes no wrapper, and reading that output leaves Urls null.
                if (Urls != null) xmlWriter.WriteElementsArray(Urls, "Urls");
                XmlObjectWriter.WriteElement(xmlWriter, "Version", Version);
                XmlObjectWriter.WriteElement(xmlWriter, "SizeGb", SizeGb);
                XmlObjectWriter.WriteElement(xmlWriter, "RequiresStorageAuthentication", RequiresStorageAuthentication);
                // Both enum fields are written by name through ToString, matching the enum
                // readers.
                XmlObjectWriter.WriteElement(xmlWriter, "UserStoragePasswordStatus", UserStoragePasswordStatus.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "Default", Default);
                XmlObjectWriter.WriteElement(xmlWriter, "IrmRmsOption", IrmRmsOption.ToString());
                // XmlConvert keeps the culture-invariant form, so the float is written with a
                // decimal point under any culture.
                xmlWriter.WriteElementString("ProtocolVersion", XmlConvert.ToString(ProtocolVersion));
            }
        }
    }
}
