/*
 * Wraps the framework XmlSerializer for one type T so the output is UTF-8 with no XML declaration,
 * no indentation and no namespace declarations on the root.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Dordalor.Client.Serializers
{
    public class XmlSerializer<T>
    {
        private readonly XmlSerializer wrapped;
        private readonly XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
        private readonly XmlWriterSettings xmlWriterSettings;

        public XmlSerializer()
        {
            wrapped = new XmlSerializer(typeof(T));
            // Mapping the empty prefix to the empty namespace stops the serializer from adding the
            // xsi and xsd declarations to the root element.
            namespaces.Add(string.Empty, string.Empty);
            xmlWriterSettings = new XmlWriterSettings
            {
                OmitXmlDeclaration = true,
                Encoding = Encoding.UTF8,
                Indent = false,
            };
        }

        public void Serialize(Stream stream, T t)
        {
            // Disposing the writer flushes it to the stream; XmlWriter.Create leaves the stream
            // open by default.
            using (var xmlWriter = XmlWriter.Create(stream, xmlWriterSettings))
            {
                wrapped.Serialize(xmlWriter, t, namespaces);
            }

        }

        public T Deserialize(Stream stream)
        {
            return (T)wrapped.Deserialize(stream);
        }
    }
}
