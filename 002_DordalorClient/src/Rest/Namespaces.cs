// Namespaces that the sources name in using directives but whose types stand elsewhere:
// the web services client's interface names Tagging (the tag types stand in Dordalor.Client, where
// the engine and the Thrift converter look them up) and Machine names Helpers (its SecureString
// helpers stand in Dordalor.Client); Core is named by the stored sync point and the WOPI extensions.
namespace Dordalor.Client.Tagging
{
}

namespace Dordalor.Client.Helpers
{
}

namespace Dordalor.Client.Core
{
}

// The event connection names these in using directives; no type it uses stands in them.
namespace Dordalor.Client.NewsFeed
{
}

namespace Dordalor.Client.EntryPoint
{
}

namespace Dordalor.Client.Storage
{
}

namespace Dordalor.Client.Network
{
}

// The event messages name this in using directives (their user and device types are nested in
// Events.Message); no type stands in it.
namespace Dordalor.Client.Message
{
}

// The storage endpoint client names this in a using directive; the storage token it reads is
// Sync.StorageToken.
namespace Dordalor.Client.Rest.Json.StorageEndpoint
{
}
