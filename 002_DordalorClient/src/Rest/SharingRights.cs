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
    public partial class SharingRights : RestEntity
    {
        [DataMember(Order = 0)]
        public bool IsShareable;

        /// <summary>
        /// Null when no IsReadonly element was read. WriteTo then leaves it out, so null
        /// round-trips.
        /// </summary>
        [DataMember(Order = 1)]
        public bool? IsReadonly;

        [DataMember(Order = 2)]
        public string ErrorMessage;

        public SharingRights()
            : base(null)
        {
        }

        public SharingRights(XmlReader xmlReader)
            : base(xmlReader)
        {
            // IsShareable and ErrorMessage are read as plain content. IsReadonly goes through the
            // nullable reader so its absence stays distinguishable.
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"IsShareable", () => IsShareable = xmlReader.ReadElementContentAsBoolean()},
                {"IsReadonly", () => IsReadonly = xmlReader.ReadElementContentAsNullableBool()},
                {"ErrorMessage", () => ErrorMessage = xmlReader.ReadElementContentAsString()},
            });
        }

        public static SharingRights[] ReadSharingRightses(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "SharingRights", reader => new SharingRights(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "SharingRights" : elementName))
            {
                XmlObjectWriter.WriteElement(xmlWriter, "IsShareable", IsShareable);
                // Only a set value is written. Either true or false is emitted explicitly, while
                // null emits nothing.
                if (IsReadonly.HasValue) XmlObjectWriter.WriteElement(xmlWriter, "IsReadonly", IsReadonly.Value);
                // ErrorMessage is written on every call, whatever IsShareable holds.
                XmlObjectWriter.WriteElement(xmlWriter, "ErrorMessage", ErrorMessage);
            }
        }
    }
}
