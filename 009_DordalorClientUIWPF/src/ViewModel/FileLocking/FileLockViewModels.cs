using System;
using Dordalor.Client.Rest;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.WOPI;
using FileLock = Dordalor.Client.Cache.FileLock;

// The current form of the four file-locking view models, as 003's Module, UILocator and
// LockFileWindowsManager create them and their windows subscribe to them. The first-commit files
// LockFileDialogViewModel.cs, NonOwnerFileLockDetailsViewModel.cs, OwnerFileLockDetailsViewModel.cs
// and OpeningLockedFileInOfficeOnlineViewModel.cs are of another version (their enum members are not
// in the current 002) and stay out; until they are brought over, these hold what their creators hand
// in and raise CloseRequested, so the windows open and close but lock and unlock nothing.
namespace Dordalor.Client.UI.WPF.ViewModel.FileLocking
{
    public abstract class FileLockWindowViewModelBase : ActiveBindableObject
    {
        protected FileLockWindowViewModelBase(UILocator uiLocator, string path)
        {
            UILocator = uiLocator;
            Path = path;
        }

        public UILocator UILocator { get; }
        public string Path { get; }

        public event Action CloseRequested;

        public void RequestClose()
        {
            CloseRequested?.Invoke();
        }
    }

}
