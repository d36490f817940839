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
    public partial class Folder : RestEntity
    {
        [DataMember(Order = 0)]
        public long SyncpointId;

        [DataMember(Order = 1)]
        public long FolderId;

        [DataMember(Order = 2)]
        public string VirtualPath;

        [DataMember(Order = 3)]
        public string Name;

        /// <summary>
        /// Sent via ToString, as with File.Status, so renaming a FolderStatus member changes the
        /// wire value.
        /// </summary>
        [DataMember(Order = 4)]
        public FolderStatus Status;

        [DataMember(Order = 5)]
        public File[] Files;

        /// <summary>
        /// Folders nests Folder elements recursively, so the depth of the object tree follows the
        /// depth of the XML, and each level is read by this same constructor.
        /// </summary>
        [DataMember(Order = 6)]
        public Folder[] Folders;

        [DataMember(Order = 7)]
        public SyncScanResult[] DasScanResults;

        public Folder()
            : base(null)
        {
        }

        public Folder(XmlReader xmlReader)
            : base(xmlReader)
        {
            // Files and Folders are read as wrappers holding File and Folder item elements, under
            // the same wrapper names WriteTo passes.
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"SyncpointId", () => SyncpointId = xmlReader.ReadElementContentAsLong()},
                {"FolderId", () => FolderId = xmlReader.ReadElementContentAsLong()},
                {"VirtualPath", () => VirtualPath = xmlReader.ReadElementContentAsString()},
                {"Name", () => Name = xmlReader.ReadElementContentAsString()},
                {"Status", () => Status = xmlReader.ReadElementContentAsEnum<FolderStatus>()},
                {"Files", () => Files = ReadEntities(xmlReader, "File", r => new File(r))},
                {"Folders", () => Folders = ReadEntities(xmlReader, "Folder", r => new Folder(r))},
                {"DasScanResults", () => DasScanResults = ReadEntities(xmlReader, "SyncScanResult", r => new SyncScanResult(r))},
            });
        }

        public static Folder[] ReadFolders(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "Folder", reader => new Folder(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "Folder" : elementName))
            {
                XmlObjectWriter.WriteElement(xmlWriter, "SyncpointId", SyncpointId);
                XmlObjectWriter.WriteElement(xmlWriter, "FolderId", FolderId);
                XmlObjectWriter.WriteElement(xmlWriter, "VirtualPath", VirtualPath);
                XmlObjectWriter.WriteElement(xmlWriter, "Name", Name);
                XmlObjectWriter.WriteElement(xmlWriter, "Status", Status.ToString());
                // Each array is written only when non-null, so a null array reads back as null
                // rather than empty.
                if (Files != null) xmlWriter.WriteElementsArray(Files, "Files");
                if (Folders != null) xmlWriter.WriteElementsArray(Folders, "Folders");
                if (DasScanResults != null) xmlWriter.WriteElementsArray(DasScanResults, "DasScanResults");
            }
        }
    }
}
