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
    public partial class StaticBandwidthLimit : RestEntity
    {
        [DataMember(Order = 0)]
        public EnabledState UploadLimitEnabled;

        [DataMember(Order = 1)]
        public double UploadLimitSpeedMbps;

        [DataMember(Order = 2)]
        public EnabledState DownloadLimitEnabled;

        [DataMember(Order = 3)]
        public double DownloadLimitSpeedMbps;

        public StaticBandwidthLimit()
            : base(null)
        {
        }

        public StaticBandwidthLimit(XmlReader xmlReader)
            : base(xmlReader)
        {
            // The two enum fields are read by name, matching the ToString output used in WriteTo.
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"UploadLimitEnabled", () => UploadLimitEnabled = xmlReader.ReadElementContentAsEnum<EnabledState>()},
                {"UploadLimitSpeedMbps", () => UploadLimitSpeedMbps = xmlReader.ReadElementContentAsDouble()},
                {"DownloadLimitEnabled", () => DownloadLimitEnabled = xmlReader.ReadElementContentAsEnum<EnabledState>()},
                {"DownloadLimitSpeedMbps", () => DownloadLimitSpeedMbps = xmlReader.ReadElementContentAsDouble()},
            });
        }

        public static StaticBandwidthLimit[] ReadStaticBandwidthLimits(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "StaticBandwidthLimit", reader => new StaticBandwidthLimit(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "StaticBandwidthLimit" : elementName))
            {
                // Enums are written by name through ToString. A value outside the enum's defined
                // members would come out as its number.
                XmlObjectWriter.WriteElement(xmlWriter, "UploadLimitEnabled", UploadLimitEnabled.ToString());
                // XmlConvert gives the culture-invariant XML form, so 2.5 is written as "2.5" even
                // under a culture that uses a decimal comma. ReadElementContentAsDouble reads that
                // form back.
                xmlWriter.WriteElementString("UploadLimitSpeedMbps", XmlConvert.ToString(UploadLimitSpeedMbps));
                XmlObjectWriter.WriteElement(xmlWriter, "DownloadLimitEnabled", DownloadLimitEnabled.ToString());
                // Same invariant formatting as the upload speed, keeping both doubles readable by
                // the matching reader.
                xmlWriter.WriteElementString("DownloadLimitSpeedMbps", XmlConvert.ToString(DownloadLimitSpeedMbps));
            }
        }
    }
}
