/*
 * Connects UploadList XML to XmlSerializer. It accepts an UploadList start element with an empty
 * namespace and passes the work to XmlSerializationWriter1 and XmlSerializationReader1.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Dordalor.Client.Serializers
{
    public sealed class UploadListSerializer : XmlSerializer1
    {
        public override bool CanDeserialize(XmlReader xmlReader)
        {
            return xmlReader.IsStartElement("UploadList", "");
        }

        /// <summary>
        /// Any other writer type makes the cast throw.
        /// </summary>
        protected override void Serialize(object objectToSerialize, XmlSerializationWriter writer)
        {
            ((XmlSerializationWriter1)writer).Write82_UploadList(objectToSerialize);
        }


        protected override object Deserialize(XmlSerializationReader reader)
        {
            return ((XmlSerializationReader1)reader).Read84_UploadList();
        }

    }
}
