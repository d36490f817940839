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
    public partial class IrmPermission : RestEntity
    {
        /// <summary>
        /// The single flag behind the view, edit, copy, print and screen-capture slots in
        /// IrmPermissions.
        /// </summary>
        [DataMember(Order = 0)]
        public bool Enabled;

        public IrmPermission()
            : base(null)
        {
        }

        /// <summary>
        /// A missing Enabled element leaves false.
        /// </summary>
        public IrmPermission(XmlReader xmlReader)
            : base(xmlReader)
        {
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"Enabled", () => Enabled = xmlReader.ReadElementContentAsBoolean()},
            });
        }

        public static IrmPermission[] ReadIrmPermissions(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "IrmPermission", reader => new IrmPermission(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "IrmPermission" : elementName))
            {
                // Always written, so a default false is sent explicitly.
                XmlObjectWriter.WriteElement(xmlWriter, "Enabled", Enabled);
            }
        }
    }
}
