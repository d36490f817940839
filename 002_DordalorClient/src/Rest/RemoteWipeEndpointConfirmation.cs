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
    public partial class RemoteWipeEndpointConfirmation : RestEntity
    {
        [DataMember(Order = 0)]
        public bool Confirmed;

        [DataMember(Order = 1)]
        public Guid MachineId;

        /// <summary>
        /// No reader is given, so Confirmed starts false and MachineId starts as the empty Guid.
        /// </summary>
        public RemoteWipeEndpointConfirmation()
            : base(null)
        {
        }

        public RemoteWipeEndpointConfirmation(XmlReader xmlReader)
            : base(xmlReader)
        {
            // Only the two named elements are mapped here; this constructor assigns no other
            // field.
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"Confirmed", () => Confirmed = xmlReader.ReadElementContentAsBoolean()},
                {"MachineId", () => MachineId = xmlReader.ReadElementContentAsGuid()},
            });
        }

        public static RemoteWipeEndpointConfirmation[] ReadRemoteWipeEndpointConfirmations(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "RemoteWipeEndpointConfirmation", reader => new RemoteWipeEndpointConfirmation(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            // Falls back to "RemoteWipeEndpointConfirmation" when elementName is null or empty.
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "RemoteWipeEndpointConfirmation" : elementName))
            {
                // Both elements are always written, so an unset MachineId still appears, carrying
                // the empty Guid.
                XmlObjectWriter.WriteElement(xmlWriter, "Confirmed", Confirmed);
                XmlObjectWriter.WriteElement(xmlWriter, "MachineId", MachineId);
            }
        }
    }
}
