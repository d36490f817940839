/*
 * Models the file part of a control policy with two optional restrictions, each read from and
 * written to a child element whose name comes from StringTable. The three reaction element names
 * are not stored here; they are passed straight into each PolicyRestriction, which keeps them for
 * its own writing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using Dordalor.Client.Resources;
using Dordalor.Client.Serializers;

namespace Dordalor.Client.Rest.DAS
{
    public class FileControlPolicy : RestEntity
    {
        [IgnoreDataMember]
        private readonly string dataContractName;
        [DataMember(EmitDefaultValue = false, IsRequired = false, Order = 0)]
        public PolicyRestriction AccessViaFolder { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false, Order = 1)]
        public PolicyRestriction CreateSharedLink { get; set; }

        public FileControlPolicy(string dataContractName)
            : base(null)
        {
            this.dataContractName = dataContractName;
        }

        /// <summary>
        /// A restriction whose element is absent leaves its property null, and WriteTo then leaves
        /// it out.
        /// </summary>
        public FileControlPolicy(XmlReader reader, string dataContractName, string restrictedPropertyName, string unrestrictedPropertyName, string unclassifiedPropertyName)
            : base(reader)
        {
            this.dataContractName = dataContractName;
            XmlObjectReader.ReadObject(
                reader,
                new Dictionary<string, Action>
                {
                    {StringTable.AccessViaFolderElement(), () => AccessViaFolder = new PolicyRestriction(reader, restrictedPropertyName, unrestrictedPropertyName, unclassifiedPropertyName)},
                    {StringTable.CreateSharedLinkElement(), () => CreateSharedLink = new PolicyRestriction(reader, restrictedPropertyName, unrestrictedPropertyName, unclassifiedPropertyName)}
                });
        }

        public override void WriteTo(XmlWriter writer, string elementName = "")
        {
            // An empty elementName falls back to the name given at construction; ControlPolicy
            // supplies the name when it builds this object from XML.
            using (XmlObjectWriter.WriteElementBody(writer, string.IsNullOrEmpty(elementName) ? dataContractName : elementName))
            {
                // Writing follows the DataMember Order values: AccessViaFolder first, then
                // CreateSharedLink.
                if (AccessViaFolder != null)
                {
                    AccessViaFolder.WriteTo(writer, StringTable.AccessViaFolderElement());
                }
                if (CreateSharedLink != null)
                {
                    CreateSharedLink.WriteTo(writer, StringTable.CreateSharedLinkElement());
                }
            }
        }
    }
}
