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
    public partial class BandwidthPolicy : RestEntity
    {
        [DataMember(Order = 0)]
        public BandwidthPolicyMode Mode;

        [DataMember(Order = 1)]
        public StaticBandwidthLimit StaticBandwidthLimit;

        [DataMember(Order = 2)]
        public BandwidthNetworkRule[] BandwidthNetworkRules;

        public BandwidthPolicy()
            : base(null)
        {
        }

        public BandwidthPolicy(XmlReader xmlReader)
            : base(xmlReader)
        {
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"Mode", () => Mode = xmlReader.ReadElementContentAsEnum<BandwidthPolicyMode>()},
                {"StaticBandwidthLimit", () => StaticBandwidthLimit = new StaticBandwidthLimit(xmlReader)},
                {"BandwidthNetworkRules", () => BandwidthNetworkRules = ReadEntities(xmlReader, "BandwidthNetworkRule", r => new BandwidthNetworkRule(r))},
            });
        }

        public static BandwidthPolicy[] ReadBandwidthPolicies(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "BandwidthPolicy", reader => new BandwidthPolicy(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "BandwidthPolicy" : elementName))
            {
                // Mode is written by member name, matching ReadElementContentAsEnum on read.
                XmlObjectWriter.WriteElement(xmlWriter, "Mode", Mode.ToString());
                // A null limit writes no element, and the read key "StaticBandwidthLimit" matches
                // the name passed here.
                StaticBandwidthLimit?.WriteTo(xmlWriter, "StaticBandwidthLimit");
                // A null array omits the container, so the field stays null when read back.
                if (BandwidthNetworkRules != null) xmlWriter.WriteElementsArray(BandwidthNetworkRules, "BandwidthNetworkRules");
            }
        }
    }
}
