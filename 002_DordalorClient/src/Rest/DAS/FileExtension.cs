/*
 * Data entity for a single file extension, read from and written to XML as an element with one
 * Extension child. The XmlReader constructor assigns fields through actions keyed by element name,
 * and ReadFileExtensions builds an array of them through the RestEntity base.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using Dordalor.Client.Serializers;

namespace Dordalor.Client.Rest.DAS
{
    [DataContract(Namespace = "")]
    public partial class FileExtension : RestEntity
    {
        #region Fields

        [DataMember(Order = 1)]
        public string Extension;

        #endregion

        #region Constructors

        public FileExtension() : base(null)
        {
        }

        public FileExtension(XmlReader reader) : base(reader)
        {
            // The dictionary maps element names to actions that read the element's content.
            // Extension is assigned only by the action for its own element.
            XmlObjectReader.ReadObject(reader, new Dictionary<string, Action>
            {
                {WcfFileExtensionName, () =>
                {
                    Extension = reader.ReadElementContentAsString();
                }}
            });
        }

        #endregion

        #region Methods

        public override void WriteTo(XmlWriter writer, string elementName = "")
        {
            // Without an element name, the outer element is named WcfFileExtensionsName, the same
            // name that ReadFileExtensions passes to ReadEntities.
            using (XmlObjectWriter.WriteElementBody(
                writer, string.IsNullOrEmpty(elementName) ? WcfFileExtensionsName : elementName))
            {
                XmlObjectWriter.WriteElement(writer, WcfFileExtensionName, Extension);
            }
        }

        public static FileExtension[] ReadFileExtensions(XmlReader reader)
        {
            return ReadEntities(reader, WcfFileExtensionsName, r => new FileExtension(r));
        }

        #endregion
    }
}
