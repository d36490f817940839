/*
 * Abstract XmlSerializer base that supplies reader and writer types for exclusion arrays, so every
 * subclass inherits both factories.
 */
namespace Dordalor.Client.Exclude.Serialized
{
    using System.Xml.Serialization;

    public abstract class XmlSerializer1 : XmlSerializer
    {
        protected override XmlSerializationReader CreateReader()
        {
            return new XmlSerializationReaderExclusionArray();
        }

        protected override XmlSerializationWriter CreateWriter()
        {
            return new XmlSerializationWriterExclusionArray();
        }
    }
}
