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
    public partial class FileExclusionType : RestEntity
    {
        /// <summary>
        /// Kept as raw text; nothing here adds or strips a leading dot or changes case.
        /// </summary>
        [DataMember(Order = 0)]
        public string Extension;

        public FileExclusionType()
            : base(null)
        {
        }

        public FileExclusionType(XmlReader xmlReader)
            : base(xmlReader)
        {
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"Extension", () => Extension = xmlReader.ReadElementContentAsString()},
            });
        }

        /// <summary>
        /// The item tag passed here has to match the default tag WriteTo writes, or written lists
        /// would not read back.
        /// </summary>
        public static FileExclusionType[] ReadFileExclusionTypes(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "FileExclusionType", reader => new FileExclusionType(reader));
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "FileExclusionType" : elementName))
            {
                XmlObjectWriter.WriteElement(xmlWriter, "Extension", Extension);
            }
        }
    }
}
