/*
 * Holds three reactions, for restricted, unrestricted and unclassified content, and maps each one
 * to a child element whose name the caller chooses. The names are supplied at construction and
 * kept, so the same instance reads and later writes the same element names. The reading
 * constructor fills only the reactions whose elements appear, while WriteTo always writes all
 * three, using each enum value's name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using Dordalor.Client.Resources;
using Dordalor.Client.Serializers;

namespace Dordalor.Client.Rest.DAS
{
    [DataContract(Namespace = "")]
    public class PolicyRestriction : RestEntity
    {
        public const string DLP_SENSITIVE = "Sensitive";
        public const string DLP_INSENSITIVE = "Insensitive";
        public const string DLP_UNCLASSIFIED = "Unclassified";

        public const string AVS_INFECTED = "Infected";
        public const string AVS_CLEAN = "Clean";
        public const string AVS_PENDING = "Pending";

        private readonly string restrictedPropertyName;

        private readonly string unrestrictedPropertyName;

        private readonly string unclassifiedPropertyName;

        [DataMember(EmitDefaultValue = false, IsRequired = false, Order = 0)]
        public PolicyReaction Restricted { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false, Order = 1)]
        public PolicyReaction Unrestricted { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false, Order = 2)]
        public PolicyReaction Unclassified { get; set; }

        /// <summary>
        /// Shared instance with every reaction set to Unknown. It is built with the parameterless
        /// constructor, so it holds no element names.
        /// </summary>
        [IgnoreDataMember]
        public static readonly PolicyRestriction Empty = new PolicyRestriction
        {
            Restricted = PolicyReaction.Unknown,
            Unrestricted = PolicyReaction.Unknown,
            Unclassified = PolicyReaction.Unknown
        };

        public PolicyRestriction() :
            base(null)
        {
        }

        public PolicyRestriction(XmlReader reader, string restrictedPropertyName, string unrestrictedPropertyName, string unclassifiedPropertyName) :
            base(reader)
        {
            // A null reader comes from the three-name constructor, which builds an instance for
            // writing: the reactions keep their default enum value and only the names are stored.
            if (reader != null)
            {
                // Each reaction is parsed from element text, with Unknown passed as the fallback
                // value.
                XmlObjectReader.ReadObject(
                    reader,
                    new Dictionary<string, Action>
                    {
                        {restrictedPropertyName, ()=>Restricted = XmlObjectReader.ReadElementContentAsEnum<PolicyReaction>(reader, PolicyReaction.Unknown)},
                        {unrestrictedPropertyName, ()=>Unrestricted = XmlObjectReader.ReadElementContentAsEnum<PolicyReaction>(reader, PolicyReaction.Unknown)},
                        {unclassifiedPropertyName, ()=>Unclassified = XmlObjectReader.ReadElementContentAsEnum<PolicyReaction>(reader, PolicyReaction.Unknown)}
                    });
            }

            // Stored after reading because parsing uses the parameters directly, while WriteTo
            // needs the fields.
            this.restrictedPropertyName = restrictedPropertyName;
            this.unrestrictedPropertyName = unrestrictedPropertyName;
            this.unclassifiedPropertyName = unclassifiedPropertyName;
        }

        public PolicyRestriction(string restrictedPropertyName, string unrestrictedPropertyName, string unclassifiedPropertyName) : this(null, restrictedPropertyName, unrestrictedPropertyName, unclassifiedPropertyName)
        {
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? StringTable.PolicyRestrictionElement() : elementName))
            {
                // Reactions that were never read are still written, as the name of the enum's
                // default value, so the output can contain elements the input lacked.
                XmlObjectWriter.WriteElement(xmlWriter, restrictedPropertyName, Restricted.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, unrestrictedPropertyName, Unrestricted.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, unclassifiedPropertyName, Unclassified.ToString());
            }
        }
    }
}
