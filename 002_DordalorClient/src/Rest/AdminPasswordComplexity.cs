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
    public partial class AdminPasswordComplexity : RestEntity
    {
        [DataMember(Order = 0)]
        public PasswordComplexityOptions AdminPasswordComplexityOptions;

        /// <summary>
        /// Not nullable, so when the element is not read the minimum stays 0.
        /// </summary>
        [DataMember(Order = 1)]
        public int AdminPasswordComplexityMinimumLength;

        [DataMember(Order = 2)]
        public int? AdminPasswordComplexityMaximumLength;

        public AdminPasswordComplexity()
            : base(null)
        {
        }

        public AdminPasswordComplexity(XmlReader xmlReader)
            : base(xmlReader)
        {
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"AdminPasswordComplexityOptions", () => AdminPasswordComplexityOptions = xmlReader.ReadElementContentAsEnum<PasswordComplexityOptions>()},
                {"AdminPasswordComplexityMinimumLength", () => AdminPasswordComplexityMinimumLength = xmlReader.ReadElementContentAsInt()},
                {"AdminPasswordComplexityMaximumLength", () => AdminPasswordComplexityMaximumLength = xmlReader.ReadElementContentAsNullableInt()},
            });
        }

        public static AdminPasswordComplexity[] ReadAdminPasswordComplexities(XmlReader xmlReader)
        {
            // Collects every AdminPasswordComplexity element into an array.
            return ReadEntities(xmlReader, "AdminPasswordComplexity", reader => new AdminPasswordComplexity(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "AdminPasswordComplexity" : elementName))
            {
                // The enum is written by member name, which ReadElementContentAsEnum parses back,
                // so renaming a PasswordComplexityOptions member breaks reading of existing XML.
                XmlObjectWriter.WriteElement(xmlWriter, "AdminPasswordComplexityOptions", AdminPasswordComplexityOptions.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "AdminPasswordComplexityMinimumLength", AdminPasswordComplexityMinimumLength);
                // A null maximum omits the element entirely; when the element is not read, the
                // field stays null.
                if (AdminPasswordComplexityMaximumLength.HasValue) XmlObjectWriter.WriteElement(xmlWriter, "AdminPasswordComplexityMaximumLength", AdminPasswordComplexityMaximumLength.Value);
            }
        }
    }
}
