// Namespaces that first-commit files name in using directives but whose types stand elsewhere:
// the web services client's interface names Tagging (the tag types stand in Dordalor.Client, where
// the engine and the Thrift converter look them up) and Machine names Helpers (its SecureString
// helpers stand in Dordalor.Client).
namespace Dordalor.Client.Tagging
{
}

namespace Dordalor.Client.Helpers
{
}
