namespace Dordalor.Client.Sync
{
    /// <summary>
    /// One regional orchestration layer the account can reach: its id, name, the base URLs of its
    /// services, and whether it is the user's home layer and holds data.
    /// </summary>
    public class RegionalOrchestrationLayer
    {
        /// <summary>
        /// Never changes after construction. The serialized form is what
        /// RegionalOrchestrationLayerSet stores in its file.
        /// </summary>
        public RegionalOrchestrationLayer(int id, string name, string extendedMetadataUrl, string serviceBaseUrl,
            string myWebsiteBaseUrl, bool isHome, bool hasData)
        {
            Id = id;
            Name = name;
            ExtendedMetadataUrl = extendedMetadataUrl;
            ServiceBaseUrl = serviceBaseUrl;
            MyWebsiteBaseUrl = myWebsiteBaseUrl;
            IsHome = isHome;
            HasData = hasData;
        }

        public RegionalOrchestrationLayer(Serialized.RegionalOrchestrationLayer layer)
            : this(layer.Id, layer.Name, layer.ExtendedMetadataUrl, layer.ServiceBaseUrl, layer.MyWebsiteBaseUrl,
                layer.IsHome, layer.HasData)
        {
        }

        public int Id { get; }
        public string Name { get; }
        public string ExtendedMetadataUrl { get; }
        public string ServiceBaseUrl { get; }
        public string MyWebsiteBaseUrl { get; }
        public bool IsHome { get; }
        public bool HasData { get; }

        /// <summary>
        /// Copies every field, mirroring the constructor that takes the serialized form. A new
        /// property has to be added to both and to Same in RegionalOrchestrationLayerSet; otherwise
        /// a change to it is not stored, or not published as a modification.
        /// </summary>
        public Serialized.RegionalOrchestrationLayer ToSerialized()
        {
            return new Serialized.RegionalOrchestrationLayer
            {
                Id = Id,
                Name = Name,
                ExtendedMetadataUrl = ExtendedMetadataUrl,
                ServiceBaseUrl = ServiceBaseUrl,
                MyWebsiteBaseUrl = MyWebsiteBaseUrl,
                IsHome = IsHome,
                HasData = HasData
            };
        }

        public override string ToString()
        {
            // A layer named North with id 3 prints "North (Id = 3)".
            return string.Format("{0} (Id = {1})", Name, Id);
        }
    }
}
