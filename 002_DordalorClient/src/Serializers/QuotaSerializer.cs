/*
 * Connects Quota XML to XmlSerializer. It accepts a Quota start element with an empty namespace
 * and passes writing and reading to XmlSerializationWriter1 and XmlSerializationReader1.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Dordalor.Client.Serializers
{
    public sealed class QuotaSerializer : XmlSerializer1
    {
        public override bool CanDeserialize(XmlReader xmlReader)
        {
            return xmlReader.IsStartElement("Quota", "");
        }

        protected override void Serialize(object objectToSerialize, XmlSerializationWriter writer)
        {
            ((XmlSerializationWriter1)writer).Write87_Quota(objectToSerialize);
        }


        /// <summary>
        /// The reader must be an XmlSerializationReader1, or the cast throws.
        /// </summary>
        protected override object Deserialize(XmlSerializationReader reader)
        {
            return ((XmlSerializationReader1)reader).Read89_Quota();
        }

    }
}
