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
    public partial class Token : RestEntity
    {
        [DataMember(Order = 0)]
        public string Id;

        [DataMember(Order = 1)]
        public double Duration;

        [DataMember(Order = 2)]
        public User User;

        [DataMember(Order = 3)]
        public Machine Machine;

        [DataMember(Order = 4)]
        public string TransferableToken;

        public Token()
            : base(null)
        {
        }

        /// <summary>
        /// The element names here must match the ones in WriteTo so that a token read back keeps
        /// every field.
        /// </summary>
        public Token(XmlReader xmlReader)
            : base(xmlReader)
        {
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"Id", () => Id = xmlReader.ReadElementContentAsString()},
                {"Duration", () => Duration = xmlReader.ReadElementContentAsDouble()},
                {"User", () => User = new User(xmlReader)},
                {"Machine", () => Machine = new Machine(xmlReader)},
                {"TransferableToken", () => TransferableToken = xmlReader.ReadElementContentAsString()},
            });
        }

        public static Token[] ReadTokens(XmlReader xmlReader)
        {
            // Reads every "Token" element in the list, one Token per element.
            return ReadEntities(xmlReader, "Token", reader => new Token(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "Token" : elementName))
            {
                XmlObjectWriter.WriteElement(xmlWriter, "Id", Id);
                // XmlConvert writes the double in culture-invariant form. For example, 1.5 is
                // always written as "1.5" and never as "1,5", whatever the machine's locale.
                xmlWriter.WriteElementString("Duration", XmlConvert.ToString(Duration));
                // The nested User and Machine are left out of the output when they are null.
                User?.WriteTo(xmlWriter, "User");
                Machine?.WriteTo(xmlWriter, "Machine");
                XmlObjectWriter.WriteElement(xmlWriter, "TransferableToken", TransferableToken);
            }
        }
    }
}
