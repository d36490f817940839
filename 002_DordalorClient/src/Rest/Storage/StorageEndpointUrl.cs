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
    public partial class StorageEndpointUrl : RestEntity
    {
        /// <summary>
        /// Holds the raw element text. Nothing here parses it as a URI, so any string passes
        /// through unchanged.
        /// </summary>
        [DataMember(Order = 0)]
        public string Url;

        public StorageEndpointUrl()
            : base(null)
        {
        }

        public StorageEndpointUrl(XmlReader xmlReader)
            : base(xmlReader)
        {
            // Url is the only mapped element.
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"Url", () => Url = xmlReader.ReadElementContentAsString()},
            });
        }

        public static StorageEndpointUrl[] ReadStorageEndpointUrls(XmlReader xmlReader)
        {
            // Reads a standalone list. Inside Storage.StorageEndpoint the same
            // <StorageEndpointUrl> items are read under the <Urls> wrapper.
            return ReadEntities(xmlReader, "StorageEndpointUrl", reader => new StorageEndpointUrl(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            // Falls back to "StorageEndpointUrl" when elementName is null or empty.
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "StorageEndpointUrl" : elementName))
            {
                XmlObjectWriter.WriteElement(xmlWriter, "Url", Url);
            }
        }
    }
}
