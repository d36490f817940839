/*
 * Disposable view model for adding sync points. Callers add SyncPoint objects one at a time and
 * read the count, title and state flags. SyncCommand and an asynchronous auth-check-and-sync
 * method start the work, and Close signals the window.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public interface INewSyncPointViewModel : IDisposable
    {
         void AddSyncPoint(SyncPoint syncPoint);

          UILocator UILocator { get; }

          bool AllowAcceptMultipleSyncPoints { get; }

          int NumSyncPoints { get; }

          string Title { get; }

          bool CanSync { get; }

          bool IsAnyLocationIsSyncDrive { get; }

          bool IsSelectAllNeedToShow { get; }

          /// <summary>
          /// Returns a Task, so a caller must await it to see when it completes or to observe its
          /// exceptions.
          /// </summary>
          Task CheckAuthAndStartsSyncingSyncpointsAsync();

          event Action Close;

          ICommand OpenLearnMoreCommand { get; }
        IRelayCommand SyncCommand { get; }
    }
}
