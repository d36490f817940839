// Stand-in for Xceed.Wpf.Toolkit: 009's ViewModel/SyncStatusViewModel.cs imports the namespace and
// calls nothing in it (no XAML of 009 uses the toolkit); this empty marker only makes the
// namespace exist.
namespace Xceed.Wpf.Toolkit
{
    internal static class NamespaceMarker
    {
    }
}
