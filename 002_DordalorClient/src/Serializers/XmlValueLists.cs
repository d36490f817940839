using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Dordalor.Client.Serializers
{
    /// <summary>
    /// Reads and writes a list of plain values (strings, numbers) held in a wrapper element, one
    /// item element per value, for the REST entities' array members.
    /// </summary>
    public static class XmlValueLists
    {
        public static string[] ReadStrings(XmlReader xmlReader, string itemName)
        {
            return xmlReader.ReadObjects(new Dictionary<string, System.Func<string>>
            {
                {itemName, xmlReader.ReadElementContentAsString}
            }).ToArray();
        }

        /// <summary>
        /// A null list writes no wrapper element at all.
        /// </summary>
        public static void WriteStrings(XmlWriter xmlWriter, string wrapperName, string itemName, IEnumerable<string> values)
        {
            if (values == null)
                return;
            using (xmlWriter.WriteElementBody(wrapperName))
            {
                foreach (var value in values)
                    xmlWriter.WriteElementString(itemName, value);
            }
        }
    }
}
