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
    public partial class IrmOfflineAccessPermission : RestEntity
    {
        [DataMember(Order = 0)]
        public bool Enabled;

        /// <summary>
        /// A count of days. Nothing here checks its range, so zero or negative values pass through
        /// as given.
        /// </summary>
        [DataMember(Order = 1)]
        public int DurationInDays;

        public IrmOfflineAccessPermission()
            : base(null)
        {
        }

        /// <summary>
        /// Missing elements leave Enabled false and DurationInDays zero.
        /// </summary>
        public IrmOfflineAccessPermission(XmlReader xmlReader)
            : base(xmlReader)
        {
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"Enabled", () => Enabled = xmlReader.ReadElementContentAsBoolean()},
                {"DurationInDays", () => DurationInDays = xmlReader.ReadElementContentAsInt()},
            });
        }

        public static IrmOfflineAccessPermission[] ReadIrmOfflineAccessPermissions(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "IrmOfflineAccessPermission", reader => new IrmOfflineAccessPermission(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "IrmOfflineAccessPermission" : elementName))
            {
                // Both values are always written, so defaults go out as an explicit false and
                // zero.
                XmlObjectWriter.WriteElement(xmlWriter, "Enabled", Enabled);
                XmlObjectWriter.WriteElement(xmlWriter, "DurationInDays", DurationInDays);
            }
        }
    }
}
