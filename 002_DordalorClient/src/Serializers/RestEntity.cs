/*
 * Base for entities read from XML through a constructor taking an XmlReader and written back
 * through WriteTo; ReadEntities gathers the elements with one local name into an array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Dordalor.Client.Serializers
{
    public abstract class RestEntity
    {
        protected RestEntity(XmlReader reader) { }

        public abstract void WriteTo(XmlWriter xmlWriter, string elementName = "");

        /// <summary>
        /// The constructor delegate must move the reader past its element, because ReadObjects
        /// checks the current node again without reading after each match.
        /// </summary>
        public static T[] ReadEntities<T>(XmlReader reader, string localTagName, Func<XmlReader, T> constructor) where T : RestEntity
        {
            return XmlObjectReader.ReadObjects<T>(
                        reader,
                        new Dictionary<string, Func<T>>
                                    {
                                        {localTagName, () => constructor(reader)}
                                    }).ToArray();
        }
    }
}
