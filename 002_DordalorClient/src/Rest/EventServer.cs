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
    public partial class EventServer : RestEntity
    {
        [DataMember(Order = 0)]
        public Guid Id;

        /// <summary>
        /// Both endpoint URLs are kept as raw strings; nothing here checks or normalises them.
        /// </summary>
        [DataMember(Order = 1)]
        public string WebSocketEndpointUrl;

        [DataMember(Order = 2)]
        public string RestEndpointUrl;

        /// <summary>
        /// Read as an Int32, so empty or non-integer content throws instead of giving zero.
        /// </summary>
        [DataMember(Order = 3)]
        public int HeartBeatInterval;

        public EventServer()
            : base(null)
        {
        }

        public EventServer(XmlReader xmlReader)
            : base(xmlReader)
        {
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"Id", () => Id = xmlReader.ReadElementContentAsGuid()},
                {"WebSocketEndpointUrl", () => WebSocketEndpointUrl = xmlReader.ReadElementContentAsString()},
                {"RestEndpointUrl", () => RestEndpointUrl = xmlReader.ReadElementContentAsString()},
                {"HeartBeatInterval", () => HeartBeatInterval = xmlReader.ReadElementContentAsInt()},
            });
        }

        /// <summary>
        /// The item tag has to match the default tag WriteTo writes.
        /// </summary>
        public static EventServer[] ReadEventServers(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "EventServer", reader => new EventServer(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "EventServer" : elementName))
            {
                XmlObjectWriter.WriteElement(xmlWriter, "Id", Id);
                XmlObjectWriter.WriteElement(xmlWriter, "WebSocketEndpointUrl", WebSocketEndpointUrl);
                XmlObjectWriter.WriteElement(xmlWriter, "RestEndpointUrl", RestEndpointUrl);
                XmlObjectWriter.WriteElement(xmlWriter, "HeartBeatInterval", HeartBeatInterval);
            }
        }
    }
}
