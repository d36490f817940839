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
    public partial class User : RestEntity
    {
        [DataMember(Order = 0)]
        public Guid Id;

        [DataMember(Order = 1)]
        public string EmailAddress;

        [DataMember(Order = 2)]
        public string FirstName;

        [DataMember(Order = 3)]
        public string LastName;

        /// <summary>
        /// The password is held as a SecureString rather than a plain string.
        /// </summary>
        [DataMember(Order = 4)]
        public SecureString Password;

        [DataMember(Order = 5)]
        public bool? Disabled;

        [DataMember(Order = 6)]
        public Company Company;

        [DataMember(Order = 7)]
        public int[] Roles;

        [DataMember(Order = 8)]
        public AccountType AccountType;

        public User()
            : base(null)
        {
        }

        public User(XmlReader xmlReader)
            : base(xmlReader)
        {
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"Id", () => Id = xmlReader.ReadElementContentAsGuid()},
                {"EmailAddress", () => EmailAddress = xmlReader.ReadElementContentAsString()},
                {"FirstName", () => FirstName = xmlReader.ReadElementContentAsString()},
                {"LastName", () => LastName = xmlReader.ReadElementContentAsString()},
                {"Password", () => Password = xmlReader.ReadElementContentAsReadonlySecureString()},
                {"Disabled", () => Disabled = xmlReader.ReadElementContentAsNullableBool()},
                {"Company", () => Company = new Company(xmlReader)},
                {"Roles", () => Roles = XmlValueLists.ReadStrings(xmlReader, "int").Select(int.Parse).ToArray()},
                {"AccountType", () => AccountType = xmlReader.ReadElementContentAsEnum<AccountType>()},
            });
        }

        public static User[] ReadUsers(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "User", reader => new User(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "User" : elementName))
            {
                // Id is a Guid value type, so it is always written, even when it was never set.
                XmlObjectWriter.WriteElement(xmlWriter, "Id", Id);
                XmlObjectWriter.WriteElement(xmlWriter, "EmailAddress", EmailAddress);
                XmlObjectWriter.WriteElement(xmlWriter, "FirstName", FirstName);
                XmlObjectWriter.WriteElement(xmlWriter, "LastName", LastName);
                XmlObjectWriter.WriteElement(xmlWriter, "Password", Password);
                // Disabled is written only when it has a value. A null therefore produces no
                // element, which keeps the three states apart.
                if (Disabled.HasValue) XmlObjectWriter.WriteElement(xmlWriter, "Disabled", Disabled.Value);
                // Company is left out of the output when it is null.
                Company?.WriteTo(xmlWriter, "Company");
                // The null-conditional lets a null Roles array pass null instead of throwing.
                XmlValueLists.WriteStrings(xmlWriter, "Roles", "int", Roles?.Select(i => i.ToString()));
                // AccountType is written by its enum member name.
                XmlObjectWriter.WriteElement(xmlWriter, "AccountType", AccountType.ToString());
            }
        }
    }
}
