using Newtonsoft.Json;

namespace Dordalor.Client
{
    /// <summary>
    /// A tag on a folder or sync point, as the extended metadata service sends it in JSON.
    /// </summary>
    public class Tag
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("type")]
        public TagType Type { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as Tag;
            return other != null && Name == other.Name && Type == other.Type;
        }

        public override int GetHashCode()
        {
            return (Name ?? string.Empty).GetHashCode() ^ Type.GetHashCode();
        }
    }

    /// <summary>
    /// The tags of one sync point, one item of the extended metadata service's sync point tags
    /// list.
    /// </summary>
    public class SyncPointTagsInfo
    {
        [JsonProperty("syncpoint_id")]
        public long SyncPointId { get; set; }

        [JsonProperty("tags")]
        public Tag[] Tags { get; set; }
    }
}
