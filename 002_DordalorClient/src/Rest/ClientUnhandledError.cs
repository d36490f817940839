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
    public partial class ClientUnhandledError : RestEntity
    {
        /// <summary>
        /// The Order values fix the member sequence for the data contract serializer. WriteTo emits
        /// the same sequence, so a new member needs both a matching Order and a matching
        /// WriteElement call.
        /// </summary>
        [DataMember(Order = 0)]
        public string SystemName;

        [DataMember(Order = 1)]
        public string SystemVersion;

        [DataMember(Order = 2)]
        public string ClientVersion;

        [DataMember(Order = 3)]
        public string Token;

        [DataMember(Order = 4)]
        public string ErrorSubject;

        [DataMember(Order = 5)]
        public string ErrorDetails;

        /// <summary>
        /// Builds an empty instance in code. The base is given null instead of a reader.
        /// </summary>
        public ClientUnhandledError()
            : base(null)
        {
        }

        /// <summary>
        /// Reads the element the reader is positioned on. Each dictionary entry maps a child
        /// element name to the read for its field, so a field is assigned only when its element is
        /// met.
        /// </summary>
        public ClientUnhandledError(XmlReader xmlReader)
            : base(xmlReader)
        {
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"SystemName", () => SystemName = xmlReader.ReadElementContentAsString()},
                {"SystemVersion", () => SystemVersion = xmlReader.ReadElementContentAsString()},
                {"ClientVersion", () => ClientVersion = xmlReader.ReadElementContentAsString()},
                {"Token", () => Token = xmlReader.ReadElementContentAsString()},
                {"ErrorSubject", () => ErrorSubject = xmlReader.ReadElementContentAsString()},
                {"ErrorDetails", () => ErrorDetails = xmlReader.ReadElementContentAsString()},
            });
        }

        public static ClientUnhandledError[] ReadClientUnhandledErrors(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "ClientUnhandledError", reader => new ClientUnhandledError(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            // A null or empty elementName falls back to the class name, so the same shape can also
            // sit under another tag.
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "ClientUnhandledError" : elementName))
            {
                XmlObjectWriter.WriteElement(xmlWriter, "SystemName", SystemName);
                XmlObjectWriter.WriteElement(xmlWriter, "SystemVersion", SystemVersion);
                XmlObjectWriter.WriteElement(xmlWriter, "ClientVersion", ClientVersion);
                XmlObjectWriter.WriteElement(xmlWriter, "Token", Token);
                XmlObjectWriter.WriteElement(xmlWriter, "ErrorSubject", ErrorSubject);
                XmlObjectWriter.WriteElement(xmlWriter, "ErrorDetails", ErrorDetails);
            }
        }
    }
}
