using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.ViewModel.SharedLink
{
    /// <summary>
    /// View model of the shared-link windows for one path. Written for issue 8 from 003's Module
    /// (UILocator.CreateShareLinkViewModel) and the windows that take it; so far it holds what the
    /// Module hands in. The ISharedLinkViewModel members the windows bind to are not written yet.
    /// </summary>
    public class SharedLinkViewModel : BindableObject
    {
        public SharedLinkViewModel(UILocator uiLocator, ServiceLocator serviceLocator, string path)
        {
            UILocator = uiLocator;
            ServiceLocator = serviceLocator;
            Path = path;
        }

        public UILocator UILocator { get; }
        public ServiceLocator ServiceLocator { get; }
        public string Path { get; }
    }
}
