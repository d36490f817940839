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
    public partial class Group : RestEntity
    {
        /// <summary>
        /// A group with its company, owner and members. Id is a Guid here, while GroupResult
        /// carries a long Id and the Guid as a string.
        /// </summary>
        [DataMember(Order = 0)]
        public Guid Id;

        [DataMember(Order = 1)]
        public string Name;

        [DataMember(Order = 2)]
        public Company Company;

        [DataMember(Order = 3)]
        public User Owner;

        [DataMember(Order = 4)]
        public User[] Members;

        /// <summary>
        /// For building a group in code; the base gets no reader to parse.
        /// </summary>
        public Group()
            : base(null)
        {
        }

        public Group(XmlReader xmlReader)
            : base(xmlReader)
        {
            // Each handler consumes its own element. Members expects each item as a "User"
            // element, so item names on write must match. Fields whose element is absent keep
            // their defaults.
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"Id", () => Id = xmlReader.ReadElementContentAsGuid()},
                {"Name", () => Name = xmlReader.ReadElementContentAsString()},
                {"Company", () => Company = new Company(xmlReader)},
                {"Owner", () => Owner = new User(xmlReader)},
                {"Members", () => Members = ReadEntities(xmlReader, "User", r => new User(r))},
            });
        }

        public static Group[] ReadGroups(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "Group", reader => new Group(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "Group" : elementName))
            {
                XmlObjectWriter.WriteElement(xmlWriter, "Id", Id);
                XmlObjectWriter.WriteElement(xmlWriter, "Name", Name);
                Company?.WriteTo(xmlWriter, "Company");
                Owner?.WriteTo(xmlWriter, "Owner");
                // A null reference or a null Members array is left out entirely, so a reader sees
                // it as absent.
                if (Members != null) xmlWriter.WriteElementsArray(Members, "Members");
            }
        }
    }
}
