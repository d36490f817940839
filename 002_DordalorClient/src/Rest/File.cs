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
    public partial class File : RestEntity
    {
        [DataMember(Order = 0)]
        public long SyncpointId;

        [DataMember(Order = 1)]
        public long FileId;

        [DataMember(Order = 2)]
        public string VirtualPath;

        [DataMember(Order = 3)]
        public string Filename;

        [DataMember(Order = 4)]
        public long Length;

        [DataMember(Order = 5)]
        public string Hash;

        /// <summary>
        /// The time fields stay strings. The text is kept exactly as received and written back
        /// unchanged, with no time zone or format handling.
        /// </summary>
        [DataMember(Order = 6)]
        public string CreationTimeUtc;

        [DataMember(Order = 7)]
        public string LastWriteTimeUtc;

        [DataMember(Order = 8)]
        public long SyncPriority;

        /// <summary>
        /// WriteTo sends Status.ToString(), which is the member name for a defined value and a
        /// number for an undefined one. Renaming a FileStatus member therefore changes what is
        /// sent.
        /// </summary>
        [DataMember(Order = 9)]
        public FileStatus Status;

        [DataMember(Order = 10)]
        public long LatestVersionId;

        /// <summary>
        /// Stored is an int here, while GlobalFile.Stored is a bool. They are read with different
        /// XmlReader calls and are not interchangeable.
        /// </summary>
        [DataMember(Order = 11)]
        public int Stored;

        [DataMember(Order = 12)]
        public string ThumbnailUrl;

        [DataMember(Order = 13)]
        public long FolderId;

        [DataMember(Order = 14)]
        public int ClientVersionId;

        [DataMember(Order = 15)]
        public string DateAddedUtc;

        /// <summary>
        /// Null when no DasScanResults element was read. WriteTo skips it then, so an absent list
        /// reads back as null, not as an empty array.
        /// </summary>
        [DataMember(Order = 16)]
        public SyncScanResult[] DasScanResults;

        [DataMember(Order = 17)]
        public FileLock Lock;

        public File()
            : base(null)
        {
        }

        public File(XmlReader xmlReader)
            : base(xmlReader)
        {
            // DasScanResults is read as a wrapper whose items are SyncScanResult elements, under
            // the same wrapper name WriteTo passes. Lock is a nested element read by its own
            // constructor.
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"SyncpointId", () => SyncpointId = xmlReader.ReadElementContentAsLong()},
                {"FileId", () => FileId = xmlReader.ReadElementContentAsLong()},
                {"VirtualPath", () => VirtualPath = xmlReader.ReadElementContentAsString()},
                {"Filename", () => Filename = xmlReader.ReadElementContentAsString()},
                {"Length", () => Length = xmlReader.ReadElementContentAsLong()},
                {"Hash", () => Hash = xmlReader.ReadElementContentAsString()},
                {"CreationTimeUtc", () => CreationTimeUtc = xmlReader.ReadElementContentAsString()},
                {"LastWriteTimeUtc", () => LastWriteTimeUtc = xmlReader.ReadElementContentAsString()},
                {"SyncPriority", () => SyncPriority = xmlReader.ReadElementContentAsLong()},
                {"Status", () => Status = xmlReader.ReadElementContentAsEnum<FileStatus>()},
                {"LatestVersionId", () => LatestVersionId = xmlReader.ReadElementContentAsLong()},
                {"Stored", () => Stored = xmlReader.ReadElementContentAsInt()},
                {"ThumbnailUrl", () => ThumbnailUrl = xmlReader.ReadElementContentAsString()},
                {"FolderId", () => FolderId = xmlReader.ReadElementContentAsLong()},
                {"ClientVersionId", () => ClientVersionId = xmlReader.ReadElementContentAsInt()},
                {"DateAddedUtc", () => DateAddedUtc = xmlReader.ReadElementContentAsString()},
                {"DasScanResults", () => DasScanResults = ReadEntities(xmlReader, "SyncScanResult", r => new SyncScanResult(r))},
                {"Lock", () => Lock = new FileLock(xmlReader)},
            });
        }

        public static File[] ReadFiles(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "File", reader => new File(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "File" : elementName))
            {
                XmlObjectWriter.WriteElement(xmlWriter, "SyncpointId", SyncpointId);
                XmlObjectWriter.WriteElement(xmlWriter, "FileId", FileId);
                XmlObjectWriter.WriteElement(xmlWriter, "VirtualPath", VirtualPath);
                XmlObjectWriter.WriteElement(xmlWriter, "Filename", Filename);
                XmlObjectWriter.WriteElement(xmlWriter, "Length", Length);
                XmlObjectWriter.WriteElement(xmlWriter, "Hash", Hash);
                XmlObjectWriter.WriteElement(xmlWriter, "CreationTimeUtc", CreationTimeUtc);
                XmlObjectWriter.WriteElement(xmlWriter, "LastWriteTimeUtc", LastWriteTimeUtc);
                XmlObjectWriter.WriteElement(xmlWriter, "SyncPriority", SyncPriority);
                XmlObjectWriter.WriteElement(xmlWriter, "Status", Status.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "LatestVersionId", LatestVersionId);
                XmlObjectWriter.WriteElement(xmlWriter, "Stored", Stored);
                XmlObjectWriter.WriteElement(xmlWriter, "ThumbnailUrl", ThumbnailUrl);
                XmlObjectWriter.WriteElement(xmlWriter, "FolderId", FolderId);
                XmlObjectWriter.WriteElement(xmlWriter, "ClientVersionId", ClientVersionId);
                XmlObjectWriter.WriteElement(xmlWriter, "DateAddedUtc", DateAddedUtc);
                if (DasScanResults != null) xmlWriter.WriteElementsArray(DasScanResults, "DasScanResults");
                // Lock is written only when set, so an unlocked file carries no Lock element.
                Lock?.WriteTo(xmlWriter, "Lock");
            }
        }
    }
}
