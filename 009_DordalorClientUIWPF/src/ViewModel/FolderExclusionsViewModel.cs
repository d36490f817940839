using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.Exclude;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.ViewModel.Common;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    /// <summary>
    /// The sub-folders of one sync point, each excluded exactly when a folder exclusion names it.
    /// Checking a folder excludes it, unchecking removes its exclusion. The window closes when the
    /// sync point is unmapped or deleted. Written from its callers (003 Module, FolderExclusionsWindow).
    /// </summary>
    public sealed class FolderExclusionsViewModel : BindableObject, IFolderExclusionsViewModel
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(FolderExclusionsViewModel));

        private readonly SyncPointId syncPointId;
        private readonly UILocator uiLocator;
        private readonly List<IDisposable> subscriptions = new List<IDisposable>();

        /// <summary>
        /// The sub-folders are listed once, at construction. The list stays empty when the sync
        /// point is unknown, has no path, or its folder is missing.
        /// </summary>
        public FolderExclusionsViewModel(SyncPointId syncPointId, UILocator uiLocator)
        {
            this.syncPointId = syncPointId;
            this.uiLocator = uiLocator ?? throw new ArgumentNullException(nameof(uiLocator));
            SubFolders = new ObservableCollection<SubFolderViewModel>();

            var path = uiLocator.SyncService.GetSyncPoint(syncPointId)?.Path;
            if (!string.IsNullOrEmpty(path) && Directory.Exists(path))
            {
                // The sync point's root is not a row itself: only its folder children are, and
                // files are left out.
                var root = new SubFolderViewModel(path, IsExcludedExactly, OnExcludedChanged, includeFiles: false);
                foreach (var subFolder in root.Items.OfType<SubFolderViewModel>())
                {
                    SubFolders.Add(subFolder);
                }
            }

            // With no Events, nothing closes the window when the sync point is unmapped or
            // deleted.
            if (uiLocator.Events != null)
            {
                subscriptions.Add(uiLocator.Events.SyncPointUnMapped.Subscribe(uiLocator.Fiber, OnSyncPointGone));
                subscriptions.Add(uiLocator.Events.SyncPointDeleted.Subscribe(uiLocator.Fiber, OnSyncPointGone));
            }
        }

        public ObservableCollection<SubFolderViewModel> SubFolders { get; }

        public event EventHandler RequestCloseWindow;

        /// <summary>
        /// Clearing the list makes a second Dispose a no-op.
        /// </summary>
        public void Dispose()
        {
            foreach (var subscription in subscriptions)
            {
                subscription.Dispose();
            }
            subscriptions.Clear();
        }

        /// <summary>
        /// Only directory exclusions whose SyncPath equals this path count, so excluding a parent
        /// folder does not tick its children.
        /// </summary>
        private IEnumerable<DirectoryExclusion> ExactExclusions(IEnumerable<Exclusion> exclusions, string path)
        {
            var syncPath = new SyncPath(path);
            return exclusions.OfType<DirectoryExclusion>().Where(exclusion => exclusion.SyncPath == syncPath);
        }

        private bool IsExcludedExactly(string path)
        {
            return ExactExclusions(uiLocator.SyncService.GetExclusions(), path).Any();
        }

        private void OnExcludedChanged(SubFolderViewModel folder)
        {
            try
            {
                // The exclusions are read once into an array, so the ids compared and the ids sent
                // back come from the same snapshot.
                var exclusions = uiLocator.SyncService.GetExclusions().ToArray();
                var exact = ExactExclusions(exclusions, folder.Path).Select(exclusion => exclusion.Id).ToArray();
                // Nothing is sent when the service already matches the box, for example when
                // checking a folder that is already excluded.
                if (folder.Excluded && exact.Length == 0)
                {
                    uiLocator.SyncService.ExcludeWithErrorNotification(ExclusionType.IndividualFolder, folder.Path);
                }
                else if (!folder.Excluded && exact.Length > 0)
                {
                    // Every exclusion naming this exact folder is removed, duplicates included.
                    // The second argument holds all the other ids from the same snapshot.
                    uiLocator.SyncService.RemoveExclusions(exact, exclusions.Select(exclusion => exclusion.Id).Except(exact).ToArray());
                }
            }
            catch (Exception exception)
            {
                // The failure is only logged; the box keeps the state the user gave it, even
                // though the service did not change.
                log.Error("Error during folder '" + folder.Path + "' exclusion change.", exception);
            }
        }

        private void OnSyncPointGone(SyncPoint syncPoint)
        {
            // Unmap and delete events arrive for every sync point. A null one or another id is
            // ignored.
            if (syncPoint != null && syncPoint.Id == syncPointId)
            {
                RequestCloseWindow?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
