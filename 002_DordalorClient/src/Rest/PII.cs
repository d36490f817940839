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
    public partial class PII : RestEntity
    {
        [DataMember(Order = 0)]
        public RolUserPII[] RolUserPIIs;

        public PII()
            : base(null)
        {
        }

        /// <summary>
        /// Only the RolUserPIIs element is handled here; its items are read under the element name
        /// "RolUserPII".
        /// </summary>
        public PII(XmlReader xmlReader)
            : base(xmlReader)
        {
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"RolUserPIIs", () => RolUserPIIs = ReadEntities(xmlReader, "RolUserPII", r => new RolUserPII(r))},
            });
        }

        public static PII[] ReadPIIs(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "PII", reader => new PII(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "PII" : elementName))
            {
                // A null array writes no element, so reading the output back leaves RolUserPIIs
                // null rather than an empty array.
                if (RolUserPIIs != null) xmlWriter.WriteElementsArray(RolUserPIIs, "RolUserPIIs");
            }
        }
    }
}
