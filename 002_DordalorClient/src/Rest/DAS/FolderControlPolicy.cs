/*
 * Models the folder part of a control policy, holding one optional ShareFolder restriction that is
 * read and written under a StringTable element name. It mirrors FileControlPolicy: the reading
 * constructor forwards the three reaction element names to PolicyRestriction. WriteTo wraps the
 * child in an element named by the caller or, when that name is empty, by the name passed at
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using Dordalor.Client.Resources;
using Dordalor.Client.Serializers;

namespace Dordalor.Client.Rest.DAS
{
    public class FolderControlPolicy : RestEntity
    {
        [IgnoreDataMember]
        private readonly string dataContractName;
        [DataMember(EmitDefaultValue = false, IsRequired = false, Order = 0)]
        public PolicyRestriction ShareFolder { get; set; }

        public FolderControlPolicy(string dataContractName)
            : base(null)
        {
            this.dataContractName = dataContractName;
        }

        public FolderControlPolicy(XmlReader reader, string dataContractName, string restrictedPropertyName, string unrestrictedPropertyName, string unclassifiedPropertyName)
            : base(reader)
        {
            this.dataContractName = dataContractName;
            XmlObjectReader.ReadObject(
                reader,
                new Dictionary<string, Action>
                {
                    {StringTable.ShareFolderElement(), () => ShareFolder = new PolicyRestriction(reader, restrictedPropertyName, unrestrictedPropertyName, unclassifiedPropertyName)}
                });
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? dataContractName : elementName))
            {
                // When no ShareFolder element was read, the property is null and the wrapper
                // element is written empty.
                ShareFolder?.WriteTo(xmlWriter, StringTable.ShareFolderElement());
            }
        }
    }
}
