/*
 * Parses XML from a string or a file into an XmlDocument through an XmlReader that prohibits DTDs
 * and has no resolver. A document with a DOCTYPE throws XmlException, and no external resources
 * are fetched.
 */
using System.IO;
using System.Xml;

namespace Dordalor.Client
{
    public class XmlDocumentSecureLoader
    {
        /// <summary>
        /// Both methods share this one instance, so mutating it would change every later load.
        /// </summary>
        public static readonly XmlReaderSettings DEFAULT_READER_SETTINGS = new XmlReaderSettings
        {
            DtdProcessing = DtdProcessing.Prohibit,
            XmlResolver = null,
        };

        public static XmlDocument LoadFromString(string xmlString)
        {
            using (var reader = new StringReader(xmlString))
            using (var xmlReader = XmlReader.Create(reader, DEFAULT_READER_SETTINGS))
            {
                var xmlDocument = new XmlDocument();
                xmlDocument.Load(xmlReader);
                return xmlDocument;
            }
        }

        /// <summary>
        /// PreserveWhitespace is set before Load because XmlDocument applies it while reading.
        /// </summary>
        public static XmlDocument LoadFromFile(string filename, bool preserveWhitespace = false)
        {
            using (var xmlReader = XmlReader.Create(filename, DEFAULT_READER_SETTINGS))
            {
                var xmlDocument = new XmlDocument
                {
                    PreserveWhitespace = preserveWhitespace,
                };
                xmlDocument.Load(xmlReader);
                return xmlDocument;
            }
        }
    }
}
