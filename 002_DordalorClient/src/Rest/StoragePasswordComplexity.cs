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
    public partial class StoragePasswordComplexity : RestEntity
    {
        [DataMember(Order = 0)]
        public PasswordComplexityOptions Options;

        [DataMember(Order = 1)]
        public int MinimumLength;

        /// <summary>
        /// Null when no MaximumLength element was read. WriteTo then leaves it out, so null
        /// round-trips.
        /// </summary>
        [DataMember(Order = 2)]
        public int? MaximumLength;

        public StoragePasswordComplexity()
            : base(null)
        {
        }

        public StoragePasswordComplexity(XmlReader xmlReader)
            : base(xmlReader)
        {
            // Only MaximumLength uses the nullable reader. MinimumLength is a plain int.
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"Options", () => Options = xmlReader.ReadElementContentAsEnum<PasswordComplexityOptions>()},
                {"MinimumLength", () => MinimumLength = xmlReader.ReadElementContentAsInt()},
                {"MaximumLength", () => MaximumLength = xmlReader.ReadElementContentAsNullableInt()},
            });
        }

        public static StoragePasswordComplexity[] ReadStoragePasswordComplexities(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "StoragePasswordComplexity", reader => new StoragePasswordComplexity(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "StoragePasswordComplexity" : elementName))
            {
                // Options is written by name through ToString, matching the enum reader.
                XmlObjectWriter.WriteElement(xmlWriter, "Options", Options.ToString());
                // Always written, so a MinimumLength of 0 still appears as an element.
                XmlObjectWriter.WriteElement(xmlWriter, "MinimumLength", MinimumLength);
                // Only a set MaximumLength is written. An absent element reads back as null.
                if (MaximumLength.HasValue) XmlObjectWriter.WriteElement(xmlWriter, "MaximumLength", MaximumLength.Value);
            }
        }
    }
}
