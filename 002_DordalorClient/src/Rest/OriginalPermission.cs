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
    public partial class OriginalPermission : RestEntity
    {
        /// <summary>
        /// Order fixes the member sequence for DataContract serialization; WriteTo emits elements
        /// in the same sequence, so keep the two in step when adding or moving members.
        /// </summary>
        [DataMember(Order = 0)]
        public SharingPermission Permission;

        /// <summary>
        /// Stays null when no ParentFolderId element is read, and WriteTo then leaves the element
        /// out entirely.
        /// </summary>
        [DataMember(Order = 1)]
        public long? ParentFolderId;

        [DataMember(Order = 2)]
        public string ParentFolderPath;

        public OriginalPermission()
            : base(null)
        {
        }

        public OriginalPermission(XmlReader xmlReader)
            : base(xmlReader)
        {
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"Permission", () => Permission = xmlReader.ReadElementContentAsEnum<SharingPermission>()},
                {"ParentFolderId", () => ParentFolderId = xmlReader.ReadElementContentAsNullableLong()},
                {"ParentFolderPath", () => ParentFolderPath = xmlReader.ReadElementContentAsString()},
            });
        }

        /// <summary>
        /// Items are read under the element name "OriginalPermission", the same name WriteTo falls
        /// back to when given no name.
        /// </summary>
        public static OriginalPermission[] ReadOriginalPermissions(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "OriginalPermission", reader => new OriginalPermission(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "OriginalPermission" : elementName))
            {
                XmlObjectWriter.WriteElement(xmlWriter, "Permission", Permission.ToString());
                if (ParentFolderId.HasValue) XmlObjectWriter.WriteElement(xmlWriter, "ParentFolderId", ParentFolderId.Value);
                XmlObjectWriter.WriteElement(xmlWriter, "ParentFolderPath", ParentFolderPath);
            }
        }
    }
}
