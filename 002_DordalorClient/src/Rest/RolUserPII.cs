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
    public partial class RolUserPII : RestEntity
    {
        [DataMember(Order = 0)]
        public User[] Users;

        [DataMember(Order = 1)]
        public int HomeRolId;

        [DataMember(Order = 2)]
        public string Bearer;

        public RolUserPII()
            : base(null)
        {
        }

        public RolUserPII(XmlReader xmlReader)
            : base(xmlReader)
        {
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"Users", () => Users = ReadEntities(xmlReader, "User", r => new User(r))},
                {"HomeRolId", () => HomeRolId = xmlReader.ReadElementContentAsInt()},
                {"Bearer", () => Bearer = xmlReader.ReadElementContentAsString()},
            });
        }

        public static RolUserPII[] ReadRolUserPIIs(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "RolUserPII", reader => new RolUserPII(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "RolUserPII" : elementName))
            {
                // A null Users array writes nothing, and reading that output leaves Users null.
                // Only a present wrapper produces an array.
                if (Users != null) xmlWriter.WriteElementsArray(Users, "Users");
                XmlObjectWriter.WriteElement(xmlWriter, "HomeRolId", HomeRolId);
                // Bearer is written as element text like any other string field.
                XmlObjectWriter.WriteElement(xmlWriter, "Bearer", Bearer);
            }
        }
    }
}
