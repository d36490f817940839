/*
 * Opens one shared-link window per path, building its view model and awaiting window creation only
 * when none is open.
 */
using System;
using System.Threading.Tasks;
using Dordalor.Client.UI.WPF.ViewModel.SharedLink;
using Dordalor.Client.UI.WPF.View;

namespace Dordalor.Client.UI.WPF.Windows
{
    public sealed class SharedLinkWindowsManager : WindowsManager<string>
    {
        readonly UILocator uiLocator;

        public SharedLinkWindowsManager(UILocator uiLocator, int dispatcherThreadId)
            : base(dispatcherThreadId)
        {
            this.uiLocator = uiLocator;
        }

        public async Task ShowAsync(string path)
        {
            if (!TryGetWindow(path, out var sharedLinkWindow))
            {
                var shareLinkViewModel = uiLocator.CreateShareLinkViewModel(path);
                sharedLinkWindow = await uiLocator.CreateSharedLinkWindow(shareLinkViewModel);
                if (sharedLinkWindow == null)
                {
                    // When no window was created, nothing holds the view model, so it is disposed
                    // at once and nothing is shown.
                    shareLinkViewModel.Dispose();
                }
            }

            if (sharedLinkWindow != null)
            {
                Show(path, () => sharedLinkWindow);
            }
        }
    }
}
