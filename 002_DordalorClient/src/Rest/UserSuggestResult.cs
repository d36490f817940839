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
    public partial class UserSuggestResult : RestEntity
    {
        [DataMember(Order = 0)]
        public string FirstName;

        [DataMember(Order = 1)]
        public string LastName;

        [DataMember(Order = 2)]
        public string Email;

        /// <summary>
        /// ID is a string here, unlike the Guid in User.Id; it is read and written as text without
        /// parsing.
        /// </summary>
        [DataMember(Order = 3)]
        public string ID;

        public UserSuggestResult()
            : base(null)
        {
        }

        public UserSuggestResult(XmlReader xmlReader)
            : base(xmlReader)
        {
            // The keys must match the element names in WriteTo, including the upper-case "ID".
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"FirstName", () => FirstName = xmlReader.ReadElementContentAsString()},
                {"LastName", () => LastName = xmlReader.ReadElementContentAsString()},
                {"Email", () => Email = xmlReader.ReadElementContentAsString()},
                {"ID", () => ID = xmlReader.ReadElementContentAsString()},
            });
        }

        public static UserSuggestResult[] ReadUserSuggestResults(XmlReader xmlReader)
        {
            // Reads every "UserSuggestResult" element in the list, one result per element.
            return ReadEntities(xmlReader, "UserSuggestResult", reader => new UserSuggestResult(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "UserSuggestResult" : elementName))
            {
                XmlObjectWriter.WriteElement(xmlWriter, "FirstName", FirstName);
                XmlObjectWriter.WriteElement(xmlWriter, "LastName", LastName);
                XmlObjectWriter.WriteElement(xmlWriter, "Email", Email);
                XmlObjectWriter.WriteElement(xmlWriter, "ID", ID);
            }
        }
    }
}
