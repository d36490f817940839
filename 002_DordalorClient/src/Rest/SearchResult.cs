using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using Dordalor.Client.Serializers;

namespace Dordalor.Client.Rest
{
    /// <summary>
    /// One page of a search: the totals before and after filtering and the entities found.
    /// </summary>
    [DataContract(Namespace = "")]
    public class SearchResult<T> : RestEntity where T : RestEntity
    {
        [DataMember(Order = 0)]
        public int UnfiteredTotal;

        [DataMember(Order = 1)]
        public int FilteredTotal;

        [DataMember(Order = 2)]
        public T[] Entities;

        public SearchResult()
            : base(null)
        {
        }

        /// <summary>
        /// entityReader builds one T from the reader positioned on an item element.
        /// </summary>
        public SearchResult(Func<XmlReader, T> entityReader, XmlReader xmlReader)
            : base(xmlReader)
        {
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"UnfiteredTotal", () => UnfiteredTotal = xmlReader.ReadElementContentAsInt()},
                {"FilteredTotal", () => FilteredTotal = xmlReader.ReadElementContentAsInt()},
                {"Entities", () => Entities = ReadEntities(xmlReader, typeof(T).Name, entityReader)},
            });
        }

        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            // With no elementName this uses the runtime type name, which for a closed generic is
            // "SearchResult`1". Callers pass a name when they need another.
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? GetType().Name : elementName))
            {
                XmlObjectWriter.WriteElement(xmlWriter, "UnfiteredTotal", UnfiteredTotal);
                XmlObjectWriter.WriteElement(xmlWriter, "FilteredTotal", FilteredTotal);
                // Null Entities writes no element and reads back as null.
                if (Entities != null) xmlWriter.WriteElementsArray(Entities, "Entities");
            }
        }
    }
}
