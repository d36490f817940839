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
    public partial class IrmPolicy : RestEntity
    {
        /// <summary>
        /// Two enum settings plus optional country and role lists.
        /// </summary>
        [DataMember(Order = 0)]
        public IrmSecureSendPolicy SecureSendPolicy;

        [DataMember(Order = 1)]
        public IrmGeoRestrictionPolicy GeoRestrictionPolicy;

        /// <summary>
        /// Items are read as "Country" elements. The list is null when its element was absent.
        /// </summary>
        [DataMember(Order = 2)]
        public Country[] GeoRestrictionCountryList;

        /// <summary>
        /// Items are read as "IrmRolePermissions" elements. The list is null when its element was
        /// absent.
        /// </summary>
        [DataMember(Order = 3)]
        public IrmRolePermissions[] RolePermissionsList;

        public IrmPolicy()
            : base(null)
        {
        }

        public IrmPolicy(XmlReader xmlReader)
            : base(xmlReader)
        {
            // Enums are read by name, and absent enum elements leave their zero values.
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"SecureSendPolicy", () => SecureSendPolicy = xmlReader.ReadElementContentAsEnum<IrmSecureSendPolicy>()},
                {"GeoRestrictionPolicy", () => GeoRestrictionPolicy = xmlReader.ReadElementContentAsEnum<IrmGeoRestrictionPolicy>()},
                {"GeoRestrictionCountryList", () => GeoRestrictionCountryList = ReadEntities(xmlReader, "Country", r => new Country(r))},
                {"RolePermissionsList", () => RolePermissionsList = ReadEntities(xmlReader, "IrmRolePermissions", r => new IrmRolePermissions(r))},
            });
        }

        public static IrmPolicy[] ReadIrmPolicies(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "IrmPolicy", reader => new IrmPolicy(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "IrmPolicy" : elementName))
            {
                // Both enums are always written, even when never set.
                XmlObjectWriter.WriteElement(xmlWriter, "SecureSendPolicy", SecureSendPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "GeoRestrictionPolicy", GeoRestrictionPolicy.ToString());
                // Null lists are left out rather than written.
                if (GeoRestrictionCountryList != null) xmlWriter.WriteElementsArray(GeoRestrictionCountryList, "GeoRestrictionCountryList");
                if (RolePermissionsList != null) xmlWriter.WriteElementsArray(RolePermissionsList, "RolePermissionsList");
            }
        }
    }
}
