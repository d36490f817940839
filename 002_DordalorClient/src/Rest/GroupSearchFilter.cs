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
    public partial class GroupSearchFilter : RestEntity
    {
        /// <summary>
        /// One search condition. Option and Value are taken as given, and ID picks the filter kind
        /// from GroupSearchFilterType.
        /// </summary>
        [DataMember(Order = 0)]
        public int Option;

        [DataMember(Order = 1)]
        public string Value;

        /// <summary>
        /// Written by its enum name through ToString, so renaming a member changes the XML text.
        /// </summary>
        [DataMember(Order = 2)]
        public GroupSearchFilterType ID;

        public GroupSearchFilter()
            : base(null)
        {
        }

        /// <summary>
        /// Fields whose element is absent keep their defaults: zero for Option and the enum's zero
        /// value for ID.
        /// </summary>
        public GroupSearchFilter(XmlReader xmlReader)
            : base(xmlReader)
        {
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"Option", () => Option = xmlReader.ReadElementContentAsInt()},
                {"Value", () => Value = xmlReader.ReadElementContentAsString()},
                {"ID", () => ID = xmlReader.ReadElementContentAsEnum<GroupSearchFilterType>()},
            });
        }

        public static GroupSearchFilter[] ReadGroupSearchFilters(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "GroupSearchFilter", reader => new GroupSearchFilter(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "GroupSearchFilter" : elementName))
            {
                XmlObjectWriter.WriteElement(xmlWriter, "Option", Option);
                XmlObjectWriter.WriteElement(xmlWriter, "Value", Value);
                // ToString gives the member name, or the number when the value has no named
                // member.
                XmlObjectWriter.WriteElement(xmlWriter, "ID", ID.ToString());
            }
        }
    }
}
