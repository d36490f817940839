using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;

namespace Dordalor.Client.Exclude.Serialized
{
    /// <summary>
    /// Reads and writes an Exclusion[] as &lt;ArrayOfExclusion&gt; with one &lt;Exclusion&gt;
    /// element per entry and one child element per field, the form XmlSerializer gives the type.
    /// </summary>
    public sealed class ArrayOfExclusionSerializer : XmlSerializer1
    {
        public override bool CanDeserialize(XmlReader xmlReader)
        {
            // Only a root named ArrayOfExclusion in no namespace is accepted.
            return xmlReader.IsStartElement(XmlSerializationReaderExclusionArray.ArrayElement, string.Empty);
        }

        protected override void Serialize(object objectToSerialize, XmlSerializationWriter writer)
        {
            ((XmlSerializationWriterExclusionArray)writer).WriteArrayOfExclusion((Exclusion[])objectToSerialize);
        }

        protected override object Deserialize(XmlSerializationReader reader)
        {
            return ((XmlSerializationReaderExclusionArray)reader).ReadArrayOfExclusion();
        }
    }

    public class XmlSerializationReaderExclusionArray : XmlSerializationReader
    {
        internal const string ArrayElement = "ArrayOfExclusion";
        internal const string ItemElement = "Exclusion";

        /// <summary>
        /// Nothing is registered, because elements are read and written by hand.
        /// </summary>
        protected override void InitCallbacks()
        {
        }

        protected override void InitIDs()
        {
        }

        /// <summary>
        /// Unknown elements are skipped; a missing field keeps its default.
        /// </summary>
        public Exclusion[] ReadArrayOfExclusion()
        {
            var exclusions = new List<Exclusion>();
            Reader.MoveToContent();
            // Any other root throws.
            if (!Reader.IsStartElement(ArrayElement, string.Empty))
            {
                throw CreateUnknownNodeException();
            }
            // <ArrayOfExclusion/> has no end tag to read and gives an empty array.
            if (Reader.IsEmptyElement)
            {
                Reader.Skip();
                return exclusions.ToArray();
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            // Stopping at None keeps truncated input from looping forever. ReadEndElement then
            // throws.
            while (Reader.NodeType != XmlNodeType.EndElement && Reader.NodeType != XmlNodeType.None)
            {
                if (Reader.IsStartElement(ItemElement, string.Empty))
                {
                    exclusions.Add(ReadExclusion());
                }
                else
                {
                    // Other elements are skipped together with everything inside them.
                    Reader.Skip();
                }
                Reader.MoveToContent();
            }
            Reader.ReadEndElement();
            return exclusions.ToArray();
        }

        private Exclusion ReadExclusion()
        {
            var exclusion = new Exclusion();
            // <Exclusion/> gives an entry with every field at its default.
            if (Reader.IsEmptyElement)
            {
                Reader.Skip();
                return exclusion;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            while (Reader.NodeType != XmlNodeType.EndElement && Reader.NodeType != XmlNodeType.None)
            {
                // Text and other nodes between fields are skipped.
                if (Reader.NodeType != XmlNodeType.Element)
                {
                    Reader.Skip();
                }
                else
                {
                    switch (Reader.LocalName)
                    {
                        case nameof(Exclusion.Id):
                            // XmlConvert ignores culture. Text that is not a number throws
                            // FormatException.
                            exclusion.Id = XmlConvert.ToInt32(Reader.ReadElementString());
                            break;
                        case nameof(Exclusion.ExclusionType):
                            // Enum.Parse is case-sensitive here and accepts a name or a number. An
                            // unknown name throws ArgumentException.
                            exclusion.ExclusionType = (ExclusionType)Enum.Parse(typeof(ExclusionType), Reader.ReadElementString());
                            break;
                        case nameof(Exclusion.Pattern):
                            exclusion.Pattern = Reader.ReadElementString();
                            break;
                        case nameof(Exclusion.ExclusionState):
                            exclusion.ExclusionState = (Exclusion.State)Enum.Parse(typeof(Exclusion.State), Reader.ReadElementString());
                            break;
                        default:
                            Reader.Skip();
                            break;
                    }
                }
                // Steps over whitespace and comments to the next field, so fields may come in any
                // order.
                Reader.MoveToContent();
            }
            Reader.ReadEndElement();
            return exclusion;
        }
    }

    public class XmlSerializationWriterExclusionArray : XmlSerializationWriter
    {
        protected override void InitCallbacks()
        {
        }

        public void WriteArrayOfExclusion(Exclusion[] exclusions)
        {
            WriteStartDocument();
            Writer.WriteStartElement(XmlSerializationReaderExclusionArray.ArrayElement, string.Empty);
            // Fields are written as Id, ExclusionType, Pattern, ExclusionState, and the reader
            // does not depend on this order.
            foreach (var exclusion in exclusions)
            {
                Writer.WriteStartElement(XmlSerializationReaderExclusionArray.ItemElement, string.Empty);
                // Invariant culture, so -1000000 is written as "-1000000" and reads back with
                // XmlConvert whatever the culture.
                Writer.WriteElementString(nameof(Exclusion.Id), exclusion.Id.ToString(CultureInfo.InvariantCulture));
                // Enums are written by name, the form Enum.Parse reads back.
                Writer.WriteElementString(nameof(Exclusion.ExclusionType), exclusion.ExclusionType.ToString());
                // A null pattern writes no element, and reading then leaves Pattern at its
                // default.
                if (exclusion.Pattern != null)
                {
                    Writer.WriteElementString(nameof(Exclusion.Pattern), exclusion.Pattern);
                }
                Writer.WriteElementString(nameof(Exclusion.ExclusionState), exclusion.ExclusionState.ToString());
                Writer.WriteEndElement();
            }
            Writer.WriteEndElement();
        }
    }
}
