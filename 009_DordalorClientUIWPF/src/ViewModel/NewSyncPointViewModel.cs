using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.Resources;
using Dordalor.Client.UI.WPF.ViewModel.Common;
using PlatformSpecificMessages = Dordalor.Client.Resources.PlatformSpecificMessages;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    /// <summary>
    /// The folders offered for syncing: a new sync point announced to the user (checked), or every
    /// folder not synced yet (Sync All Folders, unchecked). Sync maps each checked folder at its
    /// chosen location once its storage vault sign-in and certificate are in place.
    /// </summary>
    public class NewSyncPointViewModel : BindableObject, INewSyncPointViewModel
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(NewSyncPointViewModel));
        /// <summary>
        /// While set, CanSync is false, so the command can't start a second pass over folders the
        /// first pass is still handling.
        /// </summary>
        private bool syncInProgress;

        public NewSyncPointViewModel(UILocator uiLocator, SyncPoint syncPoint, bool allowAcceptMultipleSyncPoints)
            : this(uiLocator, allowAcceptMultipleSyncPoints)
        {
            AddSyncPoint(syncPoint);
        }

        /// <summary>
        /// Every folder is offered unchecked and several may be accepted. A folder whose Id is
        /// listed twice appears once.
        /// </summary>
        public NewSyncPointViewModel(UILocator uiLocator, IEnumerable<SyncPoint> syncPoints)
            : this(uiLocator, true)
        {
            foreach (var syncPoint in syncPoints)
            {
                Add(syncPoint, false);
            }
        }

        /// <summary>
        /// SyncCommand is created before either public constructor adds a folder, so Refresh can
        /// already re-evaluate it.
        /// </summary>
        private NewSyncPointViewModel(UILocator uiLocator, bool allowAcceptMultipleSyncPoints)
        {
            UILocator = uiLocator;
            AllowAcceptMultipleSyncPoints = allowAcceptMultipleSyncPoints;
            SyncCommand = new RelayAsyncCommand<object>(_ => CheckAuthAndStartsSyncingSyncpointsAsync(), _ => CanSync);
            OpenLearnMoreCommand = new RelayCommand(_ => UILocator.Launcher.LaunchUrl(PlatformSpecificMessages.SyncDrive_HelpUrl));
        }

        public UILocator UILocator { get; }

        public ObservableCollection<SyncPointViewToMapViewModel> SyncPoints { get; } = new ObservableCollection<SyncPointViewToMapViewModel>();

        public bool AllowAcceptMultipleSyncPoints { get; }

        public int NumSyncPoints => SyncPoints.Count;

        public string Title => TitleMessages.WindowTitle_SyncFolders;

        /// <summary>
        /// At least one folder has to be both checked and enabled. An empty list can never sync.
        /// </summary>
        public bool CanSync => !syncInProgress && SyncPoints.Any(sp => sp.IsChecked && sp.Enabled);

        public bool IsAnyLocationIsSyncDrive => SyncPoints.Any(sp => !sp.LocationIsLocal);

        public bool IsSelectAllNeedToShow => AllowAcceptMultipleSyncPoints && NumSyncPoints > 1;

        public ICommand OpenLearnMoreCommand { get; }

        public IRelayCommand SyncCommand { get; }

        /// <summary>
        /// Raised only after a pass has run to its end. No pass runs, and so nothing is raised,
        /// when no folder is checked.
        /// </summary>
        public event Action Close;

        /// <summary>
        /// A folder already listed is not added twice; a single-folder window keeps its first one.
        /// </summary>
        public void AddSyncPoint(SyncPoint syncPoint)
        {
            if (!AllowAcceptMultipleSyncPoints && SyncPoints.Any())
            {
                return;
            }
            Add(syncPoint, true);
        }

        private void Add(SyncPoint syncPoint, bool isChecked)
        {
            // The Id decides what is a duplicate. A skipped duplicate gets no handlers, so Dispose
            // never detaches from an item that isn't listed.
            if (SyncPoints.GetSyncPointModelOrNull(syncPoint.Id) != null)
            {
                return;
            }
            var item = new SyncPointViewToMapViewModel(UILocator, syncPoint) { IsChecked = isChecked };
            // Both handlers are detached again in Dispose.
            item.ItemCheckedChanged += OnItemCheckedChanged;
            item.SizeValidationRequired += OnItemChanged;
            SyncPoints.Add(item);
            Refresh();
        }

        private void OnItemCheckedChanged(SyncPointViewToMapViewModel item, bool isChecked)
        {
            Refresh();
        }

        private void OnItemChanged(SyncPointViewToMapViewModel item)
        {
            Refresh();
        }

        /// <summary>
        /// Every derived property reads the list, so each change of an item or of the list raises
        /// all of them and the command's can-execute.
        /// </summary>
        private void Refresh()
        {
            RaisePropertyChanged(nameof(NumSyncPoints));
            RaisePropertyChanged(nameof(CanSync));
            RaisePropertyChanged(nameof(IsAnyLocationIsSyncDrive));
            RaisePropertyChanged(nameof(IsSelectAllNeedToShow));
            SyncCommand?.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Each checked folder whose vault sign-in or certificate is refused is left unsynced; a
        /// folder that cannot be mapped at its location is reported with the reason and left
        /// unsynced. The window closes when every checked folder has been handled.
        /// </summary>
        public async Task CheckAuthAndStartsSyncingSyncpointsAsync()
        {
            // This is a snapshot. Checking or unchecking a folder during the awaits below doesn't
            // change which folders this pass handles.
            var toSync = SyncPoints.Where(sp => sp.IsChecked && sp.Enabled).ToArray();
            if (!toSync.Any())
            {
                return;
            }
            // Set before the first await, so the command is disabled while prompts and mapping
            // run.
            syncInProgress = true;
            Refresh();
            try
            {
                foreach (var item in toSync)
                {
                    var syncPoint = item.OriginalSyncPoint;
                    // Without a prompt delegate the folder is taken to need no second sign-in. The
                    // certificate check below works the same way.
                    if (UILocator.PromptFor2ndLayerAuthIfNeeded != null && !UILocator.PromptFor2ndLayerAuthIfNeeded(syncPoint))
                    {
                        log.InfoFormat("Sync point {0} not synced: storage vault sign-in was not completed", syncPoint.Id);
                        continue;
                    }
                    if (UILocator.PromptForCertificateIfNeededAsync != null && !await UILocator.PromptForCertificateIfNeededAsync(syncPoint))
                    {
                        log.InfoFormat("Sync point {0} not synced: no certificate for its storage vault", syncPoint.Id);
                        continue;
                    }
                    // Runs off the UI thread. Each folder is mapped before the next one is
                    // prompted for.
                    await Task.Run(() => Map(item));
                }
            }
            finally
            {
                // Reset even when a prompt throws, so the command can be used again. In that case
                // the exception propagates and Close is not raised.
                syncInProgress = false;
                Refresh();
            }
            Close?.Invoke();
        }

        private void Map(SyncPointViewToMapViewModel item)
        {
            var syncService = UILocator.SyncService;
            // An empty name keeps the folder's own name. Only an enabled rename that differs is
            // passed: Name "Docs" with EditableName "Docs" gives "".
            var newName = item.IsRenameEnabled && !string.IsNullOrEmpty(item.EditableName) && item.EditableName != item.Name ? item.EditableName : "";
            var path = syncService.GetSyncPointPath(item.Id, item.Location, newName);
            IEnumerable<SyncPoint> conflicting;
            var canMap = syncService.CanMap(item.Id, path, out conflicting);
            // Any status but True shows the reason, naming the conflicting folders, and nothing is
            // mapped.
            if (canMap != CanMapAtPathStatus.True)
            {
                UILocator.ShowCanNotMapAtPathAlertWindow(canMap.GetUserFriendlyMessage(new SyncPath(path), null, conflicting), canMap);
                return;
            }
            try
            {
                syncService.Map(item.Id, path);
            }
            catch (Exception e)
            {
                log.Warn(string.Format("Error mapping sync point {0}({1})", item.Name, item.Id), e);
                UILocator.ShowMessageWindow(e.Message, TitleMessages.MappingUnmappingErrorTitle);
            }
        }

        public void Dispose()
        {
            // Handlers come off before the items are disposed.
            foreach (var item in SyncPoints)
            {
                item.ItemCheckedChanged -= OnItemCheckedChanged;
                item.SizeValidationRequired -= OnItemChanged;
            }
            SyncPoints.DisposeAllSyncPointModels();
        }
    }
}
