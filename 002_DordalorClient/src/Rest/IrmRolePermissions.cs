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
    public partial class IrmRolePermissions : RestEntity
    {
        /// <summary>
        /// Pairs one role with its permission set. The role is sent by enum name.
        /// </summary>
        [DataMember(Order = 0)]
        public IrmRoleType RoleType;

        [DataMember(Order = 1)]
        public IrmPermissions Permissions;

        public IrmRolePermissions()
            : base(null)
        {
        }

        /// <summary>
        /// A missing Permissions element leaves null, and a missing RoleType leaves the enum's zero
        /// value.
        /// </summary>
        public IrmRolePermissions(XmlReader xmlReader)
            : base(xmlReader)
        {
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"RoleType", () => RoleType = xmlReader.ReadElementContentAsEnum<IrmRoleType>()},
                {"Permissions", () => Permissions = new IrmPermissions(xmlReader)},
            });
        }

        /// <summary>
        /// Reads items named "IrmRolePermissions" despite the method name.
        /// </summary>
        public static IrmRolePermissions[] ReadIrmRolePermissionSets(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "IrmRolePermissions", reader => new IrmRolePermissions(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "IrmRolePermissions" : elementName))
            {
                XmlObjectWriter.WriteElement(xmlWriter, "RoleType", RoleType.ToString());
                // A null Permissions is omitted rather than written empty.
                Permissions?.WriteTo(xmlWriter, "Permissions");
            }
        }
    }
}
