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
    public partial class Mapping : RestEntity
    {
        /// <summary>
        /// Ties a sync point to a path on one machine, with a separate flag for each transfer
        /// direction.
        /// </summary>
        [DataMember(Order = 0)]
        public long SyncPointId;

        /// <summary>
        /// Parsed by its own constructor. It is null when the element is absent and is then omitted
        /// on write.
        /// </summary>
        [DataMember(Order = 1)]
        public Machine Machine;

        [DataMember(Order = 2)]
        public string Path;

        /// <summary>
        /// The three flags are independent. Nothing here stops Mapped from being false while
        /// transfers are enabled.
        /// </summary>
        [DataMember(Order = 3)]
        public bool Mapped;

        [DataMember(Order = 4)]
        public bool DownloadEnabled;

        [DataMember(Order = 5)]
        public bool UploadEnabled;

        public Mapping()
            : base(null)
        {
        }

        /// <summary>
        /// Absent elements leave SyncPointId zero, Path null and all three flags false.
        /// </summary>
        public Mapping(XmlReader xmlReader)
            : base(xmlReader)
        {
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"SyncPointId", () => SyncPointId = xmlReader.ReadElementContentAsLong()},
                {"Machine", () => Machine = new Machine(xmlReader)},
                {"Path", () => Path = xmlReader.ReadElementContentAsString()},
                {"Mapped", () => Mapped = xmlReader.ReadElementContentAsBoolean()},
                {"DownloadEnabled", () => DownloadEnabled = xmlReader.ReadElementContentAsBoolean()},
                {"UploadEnabled", () => UploadEnabled = xmlReader.ReadElementContentAsBoolean()},
            });
        }

        public static Mapping[] ReadMappings(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "Mapping", reader => new Mapping(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "Mapping" : elementName))
            {
                // Elements go out in DataMember order, with Machine second. A null Machine is left
                // out.
                XmlObjectWriter.WriteElement(xmlWriter, "SyncPointId", SyncPointId);
                Machine?.WriteTo(xmlWriter, "Machine");
                XmlObjectWriter.WriteElement(xmlWriter, "Path", Path);
                XmlObjectWriter.WriteElement(xmlWriter, "Mapped", Mapped);
                XmlObjectWriter.WriteElement(xmlWriter, "DownloadEnabled", DownloadEnabled);
                XmlObjectWriter.WriteElement(xmlWriter, "UploadEnabled", UploadEnabled);
            }
        }
    }
}
