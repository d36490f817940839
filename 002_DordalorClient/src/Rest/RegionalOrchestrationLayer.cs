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
    public partial class RegionalOrchestrationLayer : RestEntity
    {
        /// <summary>
        /// Fields are declared in DataMember order, and WriteTo emits elements in that same order.
        /// Keep the two in step when adding a member.
        /// </summary>
        [DataMember(Order = 0)]
        public int Id;

        [DataMember(Order = 1)]
        public string Name;

        [DataMember(Order = 2)]
        public string ServiceBaseUrl;

        [DataMember(Order = 3)]
        public string MyWebsiteBaseUrl;

        [DataMember(Order = 4)]
        public bool IsHome;

        [DataMember(Order = 5)]
        public bool HasData;

        /// <summary>
        /// Passes no reader to the base, so every field keeps its default until it is set in code.
        /// </summary>
        public RegionalOrchestrationLayer()
            : base(null)
        {
        }

        public RegionalOrchestrationLayer(XmlReader xmlReader)
            : base(xmlReader)
        {
            // Each handler must consume its whole element. ReadElementContentAs* leaves the reader
            // past the element's end tag.
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"Id", () => Id = xmlReader.ReadElementContentAsInt()},
                {"Name", () => Name = xmlReader.ReadElementContentAsString()},
                {"ServiceBaseUrl", () => ServiceBaseUrl = xmlReader.ReadElementContentAsString()},
                {"MyWebsiteBaseUrl", () => MyWebsiteBaseUrl = xmlReader.ReadElementContentAsString()},
                {"IsHome", () => IsHome = xmlReader.ReadElementContentAsBoolean()},
                {"HasData", () => HasData = xmlReader.ReadElementContentAsBoolean()},
            });
        }

        public static RegionalOrchestrationLayer[] ReadRegionalOrchestrationLayers(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "RegionalOrchestrationLayer", reader => new RegionalOrchestrationLayer(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            // A null or empty elementName falls back to the type's own element name, so a parent
            // can write this object under a property name instead.
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "RegionalOrchestrationLayer" : elementName))
            {
                // Elements follow the DataMember Order values: Id first, HasData last.
                XmlObjectWriter.WriteElement(xmlWriter, "Id", Id);
                XmlObjectWriter.WriteElement(xmlWriter, "Name", Name);
                XmlObjectWriter.WriteElement(xmlWriter, "ServiceBaseUrl", ServiceBaseUrl);
                XmlObjectWriter.WriteElement(xmlWriter, "MyWebsiteBaseUrl", MyWebsiteBaseUrl);
                XmlObjectWriter.WriteElement(xmlWriter, "IsHome", IsHome);
                XmlObjectWriter.WriteElement(xmlWriter, "HasData", HasData);
            }
        }
    }
}
