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
    public partial class Country : RestEntity
    {
        /// <summary>
        /// Both members are read and written as raw text, with no check on length or case.
        /// </summary>
        [DataMember(Order = 0)]
        public string CountryName;

        [DataMember(Order = 1)]
        public string ISO2;

        public Country()
            : base(null)
        {
        }

        public Country(XmlReader xmlReader)
            : base(xmlReader)
        {
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"CountryName", () => CountryName = xmlReader.ReadElementContentAsString()},
                {"ISO2", () => ISO2 = xmlReader.ReadElementContentAsString()},
            });
        }

        /// <summary>
        /// The item tag passed here has to match the tag WriteTo uses by default, or written lists
        /// would not read back.
        /// </summary>
        public static Country[] ReadCountries(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "Country", reader => new Country(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "Country" : elementName))
            {
                XmlObjectWriter.WriteElement(xmlWriter, "CountryName", CountryName);
                XmlObjectWriter.WriteElement(xmlWriter, "ISO2", ISO2);
            }
        }
    }
}
