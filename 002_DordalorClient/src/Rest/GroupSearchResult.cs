/*
 * A search result whose items are GroupResult entries parsed from XML.
 */
using System.Runtime.Serialization;
using System.Xml;

namespace Dordalor.Client.Rest
{
    [DataContract(Namespace = "")]
    public class GroupSearchResult: SearchResult<GroupResult>
    {
        
        public GroupSearchResult():base() { }

        /// <summary>
        /// Passes the base a factory that builds each GroupResult from the reader.
        /// </summary>
        public GroupSearchResult(XmlReader reader):base(new System.Func<XmlReader, GroupResult>(r => new GroupResult(r)), reader) { }

    }
}
