/*
 * A policy shape for XmlSerializer. The flags and the maximum size are written as XML attributes,
 * the extensions as a wrapped array element, and each restriction as a child element.
 */
using System.Xml.Serialization;
using Dordalor.Client.Rest.DAS;

namespace Dordalor.Client.Sync.Serialized
{
    public class SyncPointPolicySetting
    {
        [XmlAttribute]
        public bool Enabled { get; set; }
        [XmlAttribute]
        public bool ScanAllFileExtensions { get; set; }
        [XmlArray]
        public string[] FileExtensions { get; set; }
        [XmlAttribute]
        public bool ScanAllFileSizes { get; set; }
        /// <summary>
        /// The size limit is a long, so limits beyond 2 GB fit.
        /// </summary>
        [XmlAttribute]
        public long MaxFileSize { get; set; }
        [XmlElement]
        public PolicyRestriction AccessViaFolder { get; set; }
        [XmlElement]
        public PolicyRestriction CreateSharedLink { get; set; }
        [XmlElement]
        public PolicyRestriction ShareFolder { get; set; }
    }
}
