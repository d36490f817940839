/*
 * Plain settable data holder for one entry: its numeric id, its name, two flags and several URLs,
 * with no validation or conversion.
 */
namespace Dordalor.Client.Rest.Json
{
    public class RolResponse
    {
        public string ApigeeUrl { get; set; }

        public string ExtendedMetadataUrl { get; set; }

        public bool IsHome { get; set; }

        public int Id { get; set; }

        public string MobileUrl { get; set; }

        public string MyUrl { get; set; }

        public string Name { get; set; }

        public string XmlUrl { get; set; }

        public bool HasData { get; set; }
    }
}
