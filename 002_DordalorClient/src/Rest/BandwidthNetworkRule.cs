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
    public partial class BandwidthNetworkRule : RestEntity
    {
        [DataMember(Order = 0)]
        public int Priority;

        [DataMember(Order = 1)]
        public string NetworkNameMask;

        [DataMember(Order = 2)]
        public string DnsSuffixMask;

        [DataMember(Order = 3)]
        public string NetworkMask;

        [DataMember(Order = 4)]
        public double UploadLimitSpeedMbps;

        [DataMember(Order = 5)]
        public double DownloadLimitSpeedMbps;

        public BandwidthNetworkRule()
            : base(null)
        {
        }

        public BandwidthNetworkRule(XmlReader xmlReader)
            : base(xmlReader)
        {
            // Fields whose element is not read keep their language defaults: 0 for Priority and
            // both speeds, and null for the three masks.
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"Priority", () => Priority = xmlReader.ReadElementContentAsInt()},
                {"NetworkNameMask", () => NetworkNameMask = xmlReader.ReadElementContentAsString()},
                {"DnsSuffixMask", () => DnsSuffixMask = xmlReader.ReadElementContentAsString()},
                {"NetworkMask", () => NetworkMask = xmlReader.ReadElementContentAsString()},
                {"UploadLimitSpeedMbps", () => UploadLimitSpeedMbps = xmlReader.ReadElementContentAsDouble()},
                {"DownloadLimitSpeedMbps", () => DownloadLimitSpeedMbps = xmlReader.ReadElementContentAsDouble()},
            });
        }

        public static BandwidthNetworkRule[] ReadBandwidthNetworkRules(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "BandwidthNetworkRule", reader => new BandwidthNetworkRule(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "BandwidthNetworkRule" : elementName))
            {
                // Element names here must match the reader keys in the constructor above.
                XmlObjectWriter.WriteElement(xmlWriter, "Priority", Priority);
                XmlObjectWriter.WriteElement(xmlWriter, "NetworkNameMask", NetworkNameMask);
                XmlObjectWriter.WriteElement(xmlWriter, "DnsSuffixMask", DnsSuffixMask);
                XmlObjectWriter.WriteElement(xmlWriter, "NetworkMask", NetworkMask);
                // XmlConvert formats culture-invariantly, so 1.5 is written as "1.5" even where
                // the current culture uses a decimal comma, and ReadElementContentAsDouble parses
                // it back.
                xmlWriter.WriteElementString("UploadLimitSpeedMbps", XmlConvert.ToString(UploadLimitSpeedMbps));
                xmlWriter.WriteElementString("DownloadLimitSpeedMbps", XmlConvert.ToString(DownloadLimitSpeedMbps));
            }
        }
    }
}
