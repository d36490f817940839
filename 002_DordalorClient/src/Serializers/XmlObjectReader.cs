/*
 * Extension methods that walk XML by hand with an XmlReader. ReadObject and ReadObjects step
 * through the nodes under the element the reader sits on and pass each element, by local name, to
 * a handler from the caller, which must consume that element. Elements with no handler are stepped
 * over node by node. The ReadElementContentAs helpers each consume one element and convert its
 * text to a Guid, enum, byte, nullable int, long or bool, or a read-only SecureString. Enum text
 * that does not parse is reported through the shared logger, and the default value is returned
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Text;
using System.Xml;

namespace Dordalor.Client.Serializers
{
    public static class XmlObjectReader
    {
        /// <summary>
        /// Flag enum text may separate its members with spaces or commas, so both are split on.
        /// </summary>
        static readonly char[] FLAG_ITEMS_SEPARATOR = new[] { ' ', ',' };

		static readonly OneTimeEnumSerializationErrorLogger log = new OneTimeEnumSerializationErrorLogger();

        public static void ReadObject(this XmlReader xmlReader, IDictionary<string, Action> tagReaders)
        {
            // The loop ends when the reader climbs back to this depth, which leaves it on the
            // parent's end tag without consuming that tag.
            var initialDepth = xmlReader.Depth;
            // An empty element has no children and no end tag, so a single Read moves past it.
            if( xmlReader.IsEmptyElement )
            {
                xmlReader.Read();
                return;
            }
            do
            {
                // Only direct children, exactly one level below the start, are dispatched; nodes
                // deeper inside an unhandled child fall through to the plain Read.
                if (xmlReader.NodeType == XmlNodeType.Element
                    && xmlReader.Depth > initialDepth
                    && xmlReader.Depth < initialDepth + 2)
                {
                    Action reader;
                    if (tagReaders.TryGetValue(xmlReader.LocalName, out reader))
                    {
                        // The loop resumes on the current node without reading, so the handler
                        // must move the reader past its element or the same element is seen again.
                        reader();
                        continue;
                    }
                    if (!xmlReader.Read())
                    {
                        return;
                    }
                    continue;
                }
                if (!xmlReader.Read())
                {
                    break;
                }
            }
            while (xmlReader.Depth > initialDepth);
        }

        /// <summary>
        /// Lazy: the reader advances only as results are enumerated. Unlike ReadObject, an element
        /// matching a handler at any depth below the start is yielded.
        /// </summary>
        public static IEnumerable<T> ReadObjects<T>(this XmlReader xmlReader, IDictionary<string, Func<T>> tagReaders)
        {
            var initialDepth = xmlReader.Depth;
            if( xmlReader.IsEmptyElement )
            {
                xmlReader.Read();
                yield break;
            }
            do
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    Func<T> reader;
                    if (tagReaders.TryGetValue(xmlReader.LocalName, out reader))
                    {
                        yield return reader();
                        continue;
                    }
                    if (!xmlReader.Read())
                    {
                        yield break;
                    }
                    continue;
                }
                if (!xmlReader.Read())
                {
                    yield break;
                }
            }
            while (xmlReader.Depth > initialDepth);
        }

	    public static Guid ReadElementContentAsGuid(this XmlReader xmlReader)
	    {
		    // Guid.Parse throws a FormatException when the text is not a valid Guid.
		    return Guid.Parse(xmlReader.ReadElementContentAsString());
	    }

        public static TEnum ReadElementContentAsEnum<TEnum>(this XmlReader xmlReader, TEnum defaultValue = default(TEnum))
            where TEnum : struct
        {
            var valueString = xmlReader.ReadElementContentAsString();
            // For example, "Read Bogus Write" splits into three parts. Unknown names such as Bogus
            // are logged and dropped, and the rest are joined as "Read,Write", which Enum.TryParse
            // reads as a flags combination.
            var splittedValues = valueString.Split(FLAG_ITEMS_SEPARATOR, StringSplitOptions.RemoveEmptyEntries);
            if (splittedValues.Length > 1)
            {
                var sb = new StringBuilder(valueString.Length);
                foreach (var splittedValue in splittedValues)
                {
                    if (Enum.IsDefined(typeof(TEnum), splittedValue))
                    {
                        if (sb.Length > 0)
                            sb.Append(',');
                        sb.Append(splittedValue);
                    }
                    else log.LogUnknownEnumValue<TEnum>(splittedValue);
                }
                // If every part was unknown this is empty, so TryParse below fails and the default
                // is returned.
                valueString = sb.ToString();
            }
            else if(splittedValues.Length == 1)
	            valueString = splittedValues[0];
	        else
            {
				// Empty text, or text made only of separators, has nothing to parse.
				log.LogParsingError<TEnum>(valueString);
				return defaultValue;
	        }

	        TEnum result;
	        // A single part skips the IsDefined check, so a number such as "5" is accepted even if
	        // no member has that value.
	        if (!Enum.TryParse(valueString, out result))
	        {
				log.LogParsingError<TEnum>(valueString);
				result = defaultValue;
	        }
	        return result;
        }

        public static byte ReadElementContentAsByte(this XmlReader xmlReader)
        {
            // Convert.ToByte throws an OverflowException outside 0 to 255, for example for 300.
            return Convert.ToByte(xmlReader.ReadElementContentAsInt());
        }

        public static int? ReadElementContentAsNullableInt(this XmlReader xmlReader)
        {
            var xmlString = xmlReader.ReadElementContentAsString();
            int result;
            // Empty or unparseable text, such as "abc", gives null instead of throwing.
            return !string.IsNullOrEmpty(xmlString) && Int32.TryParse(xmlString, out result) ? result : (int?)null;
        }

        public static long? ReadElementContentAsNullableLong(this XmlReader xmlReader)
        {
            var xmlString = xmlReader.ReadElementContentAsString();
            long result;
            return !string.IsNullOrEmpty(xmlString) && Int64.TryParse(xmlString, out result) ? result : (long?)null;
        }

        public static bool? ReadElementContentAsNullableBool(this XmlReader xmlReader)
        {
            var xmlString = xmlReader.ReadElementContentAsString();
            bool result;
            // bool.TryParse accepts only "true" or "false" in any case, so an XML boolean written
            // as "1" gives null.
            return !string.IsNullOrEmpty(xmlString) && bool.TryParse(xmlString, out result) ? result : (bool?)null;
        }

        public static SecureString ReadElementContentAsReadonlySecureString(this XmlReader xmlReader)
        {
            SecureString secureString;
            // The chunked path copies the text straight into the SecureString without first
            // building one managed string.
            if (xmlReader.CanReadValueChunk)
                secureString = ReadElementContentChunkedAsSecureString(xmlReader);
            else
                secureString = xmlReader.ReadElementContentAsString().ConvertStringToSecureString();
            // Made read-only so callers cannot change the value after it is returned.
            secureString.MakeReadOnly();
            return secureString;
        }

        static SecureString ReadElementContentChunkedAsSecureString(this XmlReader xmlReader)
        {
            var secureString = new SecureString();
            if (xmlReader.IsEmptyElement)
            {
                xmlReader.Read();
                return secureString;
            }
            // Moves onto the element's content; an element written as an open tag followed by its
            // end tag lands directly on the end tag.
            xmlReader.ReadStartElement();
            if (xmlReader.NodeType == XmlNodeType.EndElement)
            {
                xmlReader.ReadEndElement();
                return secureString;
            }

            var buffer = new char[32]; 
            int charsRead;
            // Copies the text in 32-character pieces; ReadValueChunk returns 0 once the text node
            // is used up.
            while ((charsRead = xmlReader.ReadValueChunk(buffer, 0, buffer.Length)) > 0)
            {
                for (var i = 0; i < charsRead; i++)
                    secureString.AppendChar(buffer[i]);
            }
            // Read moves off the finished text node onto the end tag, which ReadEndElement then
            // consumes.
            xmlReader.Read();
            xmlReader.ReadEndElement();
            return secureString;

        }
    }
}
