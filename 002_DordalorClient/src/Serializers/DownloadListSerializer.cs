/*
 * Connects DownloadList XML to XmlSerializer. It accepts input only when the reader is at a
 * DownloadList start element with an empty namespace, and it passes writing and reading to
 * XmlSerializationWriter1 and XmlSerializationReader1.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Dordalor.Client.Serializers
{
    public sealed class DownloadListSerializer : XmlSerializer1
    {
        public override bool CanDeserialize(XmlReader xmlReader)
        {
            return xmlReader.IsStartElement("DownloadList", "");
        }

        /// <summary>
        /// The writer must be an XmlSerializationWriter1, or the cast throws InvalidCastException.
        /// </summary>
        protected override void Serialize(object objectToSerialize, XmlSerializationWriter writer)
        {
            ((XmlSerializationWriter1)writer).Write83_DownloadList(objectToSerialize);
        }


        protected override object Deserialize(XmlSerializationReader reader)
        {
            return ((XmlSerializationReader1)reader).Read85_DownloadList();
        }

    }
}
