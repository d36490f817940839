// Stand-in for the Retlang library (namespace Retlang.Processes): 004 imports the namespace and
// calls nothing in it; this empty marker only makes the namespace exist.
namespace Retlang.Processes
{
    internal static class NamespaceMarker
    {
    }
}
