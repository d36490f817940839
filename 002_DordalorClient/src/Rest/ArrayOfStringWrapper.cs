using System.Runtime.Serialization;
using System.Collections.ObjectModel;

namespace Dordalor.Client.Rest
{
    /// <summary>
    /// Workaround for mismatch in the error contract returned by the folder metadata rest API.
    /// The API actually returns an array of a string wrapped in start and end array tags instead of the element names specified for the javascript proxy serialization 
    /// </summary>
    [CollectionDataContract(Namespace = "", Name = "ArrayOfString")]
    public class ArrayOfStringWrapper : Collection<string>
    {
    }
}
