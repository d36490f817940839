using System;
using System.Collections.Generic;
using System.Xml;
using Dordalor.Client.Serializers;

namespace Dordalor.Client.Rest
{
    /// <summary>
    /// Reading and writing of the admin IP restriction as an element of the company policy.
    /// </summary>
    public partial class AdminIpRestriction : RestEntity
    {
        public AdminIpRestriction()
            : base(null)
        {
        }

        public AdminIpRestriction(XmlReader xmlReader)
            : base(xmlReader)
        {
            // Each key must match the element name that WriteTo writes, or the value is not read
            // back.
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"AllowedIPs", () => AllowedIPs = xmlReader.ReadElementContentAsString()},
                {"Message", () => Message = xmlReader.ReadElementContentAsString()},
            });
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            // A null or empty elementName falls back to the type name, so a parent can write this
            // under its own element name.
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "AdminIpRestriction" : elementName))
            {
                XmlObjectWriter.WriteElement(xmlWriter, "AllowedIPs", AllowedIPs);
                XmlObjectWriter.WriteElement(xmlWriter, "Message", Message);
            }
        }
    }
}
