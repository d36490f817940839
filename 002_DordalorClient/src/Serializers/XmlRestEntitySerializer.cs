/*
 * Writes REST entities to XML through `XmlWriter` extension helpers and reads them back by handing
 * an `XmlReader` to a caller-supplied function. `WriteElementBody` opens an element and closes it
 * when disposed, so nested `using` blocks mirror the element nesting. `XmlRestEntitySerializer`
 * wraps a stream in a writer configured without declaration or indentation, and lets each entity
 * write itself through `WriteTo`. Arrays get a wrapper element whose items are written with an
 * empty name.
 */
using System;
using System.IO;
using System.Security;
using System.Text;
using System.Xml;
using Dordalor.Client;

namespace Dordalor.Client.Serializers
{
  public static class XmlObjectWriter
  {
    public static void WriteElement(this XmlWriter xmlWriter, String localName, String value)
    {
      // Null or empty strings produce no element at all, so a reader must treat a missing element
      // as empty.
      if (String.IsNullOrEmpty(value))
      {
        return;
      }
      xmlWriter.WriteElementString(localName, value);
    }

    public static void WriteElement(this XmlWriter xmlWriter, String localName, Int64 value)
    {
      xmlWriter.WriteElementString(localName, value.ToString());
    }

    public static void WriteElement(this XmlWriter xmlWriter, String localName, Int32 value)
    {
      xmlWriter.WriteElementString(localName, value.ToString());
    }

    public static void WriteElement(this XmlWriter xmlWriter, String localName, Guid value)
    {
      xmlWriter.WriteElementString(localName, value.ToString());
    }

    public static void WriteElement(this XmlWriter xmlWriter, String localName, Boolean value)
    {
      // `Boolean.ToString` gives "True" or "False"; lowercasing yields "true" or "false", the
      // forms XML Schema booleans use.
      xmlWriter.WriteElementString(localName, value.ToString().ToLower());
    }

    public static void WriteElement(this XmlWriter xmlWriter, String localName, SecureString secureString)
    {
      using (WriteElementBody(xmlWriter, localName))
      {
        foreach (var c in secureString.EnumerateChars())
        {
          // Each character is written as a character entity, e.g. 'a' becomes "&#x61;".
          xmlWriter.WriteCharEntity(c);
        }
      }
    }

    public static void WriteElement(this XmlWriter xmlWriter, String localName, DateTime value)
    {
      using (WriteElementBody(xmlWriter, localName))
      {
        // `XmlWriter.WriteValue` writes a `DateTime` in the XML Schema date-time text form rather
        // than the culture-dependent `ToString` form.
        xmlWriter.WriteValue(value);
      }
    }

    public static void WriteElementsArray<T>(this XmlWriter xmlWriter, System.Collections.Generic.IEnumerable<T> entities, String localName = "")
      where T : RestEntity
    {
      // With no name given, a type named `Folder` gets the wrapper "ArrayOfFolder".
      String wrapperName = String.IsNullOrEmpty(localName) ? "ArrayOf" + typeof (T).Name : localName;

      using (WriteElementBody(xmlWriter, wrapperName))
      {
        foreach (var entity in entities)
        {
          entity.WriteTo(xmlWriter,
            XmlRestEntitySerializer.ITEM_ELEMENT_NAME); // defauilt atribute localName is required for correct nameing of elements in arrays
        }
      }
      xmlWriter.Flush();
    }

    public static void WriteStringArray(this XmlWriter xmlWriter, System.Collections.Generic.IEnumerable<string> entities)
    {
      using (WriteElementBody(xmlWriter, "ArrayOfString"))
      {
        foreach (var entity in entities)
        {
          // Entries that are null or empty are skipped by `WriteElement`, so the array can hold
          // fewer elements than the input.
          WriteElement(xmlWriter, "string", entity); // this name is required for multipart-arrays
        }
      }
      xmlWriter.Flush();
    }

    /// <summary>
    /// The start tag is written immediately and the end tag when the result is disposed; the result
    /// must be disposed in nesting order or elements close in the wrong place.
    /// </summary>
    public static IDisposable WriteElementBody(this XmlWriter xmlWriter, String elementName)
    {
      return new EndElementWriter(xmlWriter, elementName);
    }

    private class EndElementWriter : IDisposable
    {
      private readonly XmlWriter writer;

      public EndElementWriter(XmlWriter writer, String elementName)
      {
        this.writer = writer;
        this.writer.WriteStartElement(elementName);
      }

      public void Dispose()
      {
        this.writer.WriteEndElement();
      }
    }
  }

  public class XmlRestEntitySerializer
  {
    /// <summary>
    /// Items of an array are written under this name; empty, so each entity writes its own default
    /// element name, the one its reader looks for.
    /// </summary>
    public const string ITEM_ELEMENT_NAME = "";

    /// <summary>
    /// Shared by every call: no `&lt;?xml ...?&gt;` declaration and no whitespace between elements,
    /// so the output holds only the entity markup.
    /// </summary>
    private static readonly XmlWriterSettings XML_WRITER_SETTINGS = new XmlWriterSettings
    {
      OmitXmlDeclaration = true,
      Encoding = Encoding.UTF8,
      Indent = false,
    };

    /// <summary>
    /// A null resolver means external resources referenced by the input are not fetched; the
    /// fragment level accepts input that is not a single well-formed document, such as several
    /// top-level elements.
    /// </summary>
    private static readonly XmlReaderSettings XML_READER_SETTINGS = new XmlReaderSettings
    {
      XmlResolver = null,
      ConformanceLevel = ConformanceLevel.Fragment,
    };

    public void Serialize<T>(Stream output, T restEntity, String elementName = "") where T : RestEntity
    {
      if (output == null)
        throw new ArgumentNullException("output");
      if (restEntity == null)
        throw new ArgumentNullException("restEntity");

      // `XmlWriterSettings.CloseOutput` is left at its default of false, so disposing the writer
      // flushes it but leaves the caller's stream open.
      using (var xmlWriter = XmlWriter.Create(output, XML_WRITER_SETTINGS))
      {
        restEntity.WriteTo(xmlWriter, elementName);
        xmlWriter.Flush();
      }
    }

    public void Serialize<T>(Stream output, System.Collections.Generic.IEnumerable<T> restEntities, String rootElementName = "")
      where T : RestEntity
    {
      if (output == null)
        throw new ArgumentNullException("output");
      if (restEntities == null)
        throw new ArgumentNullException("restEntities");

      using (var xmlWriter = XmlWriter.Create(output, XML_WRITER_SETTINGS))
      {
        xmlWriter.WriteElementsArray(restEntities, rootElementName);
        xmlWriter.Flush();
      }
    }

    public T Deserialize<T>(Stream input, Func<XmlReader, T> deserializer) where T : class
    {
      if (input == null)
        throw new ArgumentNullException("intput");

      if (deserializer == null)
        throw new ArgumentNullException("deserializer");

      using (var reader = XmlReader.Create(input, XML_READER_SETTINGS))
      {
        // `Read` moves to the first node; an empty stream returns null without calling the
        // deserializer, which otherwise starts with the reader on that first node.
        if (reader.Read())
          return deserializer(reader);

        return null;
      }
    }
  }
}
