/*
 * Models a control policy that holds an optional file policy and an optional folder policy, and
 * converts it to and from XML by hand. The reading constructor builds the child element names from
 * the first three characters of its own contract name. It hands each matching child element to
 * that child's reading constructor, together with the three reaction element names, and keeps the
 * built names for writing. WriteTo emits a wrapper element and then only the children that are
 * set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using Dordalor.Client.Resources;
using Dordalor.Client.Serializers;

namespace Dordalor.Client.Rest.DAS
{
    [DataContract(Namespace = "")]
    public class ControlPolicy : RestEntity
    {
        [IgnoreDataMember]
        private readonly string dataContractName;

        /// <summary>
        /// Set only by the reading constructor. After the other constructor they stay null, so
        /// WriteTo passes no name and each child falls back to its own contract name.
        /// </summary>
        private string filePolicyDataContractName;
        private string folderPolicyDataContractName;

        [DataMember(EmitDefaultValue = false, IsRequired = false, Order = 0)]
        public FileControlPolicy FileControlPolicy { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false, Order = 1)]
        public FolderControlPolicy FolderControlPolicy { get; set; }

        public ControlPolicy(string dataContractName)
            : base(null)
        {
            this.dataContractName = dataContractName;
        }

        public ControlPolicy(XmlReader reader, string dataContractName, string restrictedPropertyName, string unrestrictedPropertyName, string unclassifiedPropertyName)
            : base(reader)
        {
            this.dataContractName = dataContractName;
            // Take(3) keeps at most three characters: a name such as "ABCPolicy" yields "ABC", a
            // two-character name is kept whole, and a null name throws.
            var dataContractPrefix = new string(dataContractName.Take(3).ToArray());

            filePolicyDataContractName = dataContractPrefix + StringTable.FilePolicySuffix();
            folderPolicyDataContractName = dataContractPrefix + StringTable.FolderPolicySuffix();

            XmlObjectReader.ReadObject(
                reader,
                new Dictionary<string, Action>
                {
                    {
                        filePolicyDataContractName, () => FileControlPolicy = new FileControlPolicy(
                            reader,
                            filePolicyDataContractName,
                            restrictedPropertyName,
                            unrestrictedPropertyName,
                            unclassifiedPropertyName)
                    },
                    {
                        folderPolicyDataContractName, () => FolderControlPolicy = new FolderControlPolicy(
                            reader,
                            folderPolicyDataContractName,
                            restrictedPropertyName,
                            unrestrictedPropertyName,
                            unclassifiedPropertyName)
                    }
                });
        }

        public override void WriteTo(XmlWriter writer, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(writer, string.IsNullOrEmpty(elementName) ? dataContractName : elementName))
            {
                FileControlPolicy?.WriteTo(writer, filePolicyDataContractName);
                FolderControlPolicy?.WriteTo(writer, folderPolicyDataContractName);
            }
        }
    }
}
