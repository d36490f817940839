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
    public partial class Company : RestEntity
    {
        /// <summary>
        /// The member order here, in the reader table and in WriteTo is kept the same. Owner is a
        /// nested User element, not a scalar.
        /// </summary>
        [DataMember(Order = 0)]
        public Guid Id;

        [DataMember(Order = 1)]
        public string Name;

        /// <summary>
        /// Null when the response had no Owner element. WriteTo then omits the element instead of
        /// writing an empty one.
        /// </summary>
        [DataMember(Order = 2)]
        public User Owner;

        [DataMember(Order = 3)]
        public string Address1;

        [DataMember(Order = 4)]
        public string Address2;

        [DataMember(Order = 5)]
        public string Address3;

        [DataMember(Order = 6)]
        public string City;

        [DataMember(Order = 7)]
        public string State;

        [DataMember(Order = 8)]
        public string ZipCode;

        /// <summary>
        /// Read with ReadElementContentAsLong, so empty or non-numeric content throws instead of
        /// leaving zero.
        /// </summary>
        [DataMember(Order = 9)]
        public long CountryId;

        [DataMember(Order = 10)]
        public string Phone1;

        [DataMember(Order = 11)]
        public string Phone2;

        [DataMember(Order = 12)]
        public string Phone3;

        [DataMember(Order = 13)]
        public long Storage;

        /// <summary>
        /// Seats is read as a 32-bit int and Storage as a 64-bit long. Content outside the Int32
        /// range makes the Seats read throw.
        /// </summary>
        [DataMember(Order = 14)]
        public int Seats;

        public Company()
            : base(null)
        {
        }

        public Company(XmlReader xmlReader)
            : base(xmlReader)
        {
            // The Owner entry hands this reader to the User constructor, which has to leave it
            // past the Owner end tag so the remaining siblings can still be read.
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"Id", () => Id = xmlReader.ReadElementContentAsGuid()},
                {"Name", () => Name = xmlReader.ReadElementContentAsString()},
                {"Owner", () => Owner = new User(xmlReader)},
                {"Address1", () => Address1 = xmlReader.ReadElementContentAsString()},
                {"Address2", () => Address2 = xmlReader.ReadElementContentAsString()},
                {"Address3", () => Address3 = xmlReader.ReadElementContentAsString()},
                {"City", () => City = xmlReader.ReadElementContentAsString()},
                {"State", () => State = xmlReader.ReadElementContentAsString()},
                {"ZipCode", () => ZipCode = xmlReader.ReadElementContentAsString()},
                {"CountryId", () => CountryId = xmlReader.ReadElementContentAsLong()},
                {"Phone1", () => Phone1 = xmlReader.ReadElementContentAsString()},
                {"Phone2", () => Phone2 = xmlReader.ReadElementContentAsString()},
                {"Phone3", () => Phone3 = xmlReader.ReadElementContentAsString()},
                {"Storage", () => Storage = xmlReader.ReadElementContentAsLong()},
                {"Seats", () => Seats = xmlReader.ReadElementContentAsInt()},
            });
        }

        public static Company[] ReadCompanies(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "Company", reader => new Company(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "Company" : elementName))
            {
                XmlObjectWriter.WriteElement(xmlWriter, "Id", Id);
                XmlObjectWriter.WriteElement(xmlWriter, "Name", Name);
                // Written under the tag Owner, not User, to match the reader key.
                Owner?.WriteTo(xmlWriter, "Owner");
                XmlObjectWriter.WriteElement(xmlWriter, "Address1", Address1);
                XmlObjectWriter.WriteElement(xmlWriter, "Address2", Address2);
                XmlObjectWriter.WriteElement(xmlWriter, "Address3", Address3);
                XmlObjectWriter.WriteElement(xmlWriter, "City", City);
                XmlObjectWriter.WriteElement(xmlWriter, "State", State);
                XmlObjectWriter.WriteElement(xmlWriter, "ZipCode", ZipCode);
                XmlObjectWriter.WriteElement(xmlWriter, "CountryId", CountryId);
                XmlObjectWriter.WriteElement(xmlWriter, "Phone1", Phone1);
                XmlObjectWriter.WriteElement(xmlWriter, "Phone2", Phone2);
                XmlObjectWriter.WriteElement(xmlWriter, "Phone3", Phone3);
                XmlObjectWriter.WriteElement(xmlWriter, "Storage", Storage);
                XmlObjectWriter.WriteElement(xmlWriter, "Seats", Seats);
            }
        }
    }
}
