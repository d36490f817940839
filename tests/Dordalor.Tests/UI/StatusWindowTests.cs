using System.Collections.Generic;
using System.IO;
using CantUnmapException = Dordalor.Client.CantUnmapException;
using CanUnmap = Dordalor.Client.CanUnmap;
using Dordalor.Client.Exclude;
using Dordalor.Client.Service;
using Dordalor.Client.Sync;
using Dordalor.Client.SyncStatus;
using Dordalor.Client.UI.WPF;
using Dordalor.Client.UI.WPF.Resources;
using Dordalor.Client.UI.WPF.ViewModel;
using Xunit;

namespace Dordalor.Tests.UI
{
    /// <summary>
    /// The status window's state line and progress as StatusViewModel reads them from the engine,
    /// and the confirmed exclusion of a folder from Explorer (FolderExcludeIncludeHandler).
    /// </summary>
    public class StatusWindowTests
    {
        private readonly SetupRig rig = new SetupRig();
        private TransferInformation info;

        public StatusWindowTests()
        {
            // Every call for transfer information answers with the info that Shown built last, so
            // each view model reads the state set just before it.
            rig.SyncService.On("GetTransferInformation", a => info);
        }

        private StatusViewModel Shown(bool uploadErrors = false, TransferItem[] uploads = null, int uploaded = 0, int toUpload = 0,
            long bytesUploaded = 0, long bytesToUpload = 0, long bytesDownloaded = 0, long bytesToDownload = 0)
        {
            // The fifth and sixth flags are connected and started, and all other flags are off.
            // The state then comes only from the transfers and the error flags.
            info = new TransferInformation(false, false, false, false, true, true, false, false, false, false,
                new TransferItem[0], 0, 0, bytesToDownload, bytesDownloaded,
                uploads ?? new TransferItem[0], toUpload, uploaded, bytesToUpload, bytesUploaded, 0, 0, 0, uploadErrors, false);
            var viewModel = new StatusViewModel(rig.UILocator, new SyncStatusLocator());
            // The assertions read what UpdateProperties takes from the engine, not what the
            // constructor set.
            viewModel.UpdateProperties();
            return viewModel;
        }

        [Fact]
        public void WhileSyncingTheFileInTransferAndTheRunsProgressAreShown()
        {
            var path = Path.Combine(Path.GetTempPath(), "sync", "report.docx");
            var viewModel = Shown(uploads: new[] { new TransferItem(path, 4000, 1000, new SyncPointId()) },
                uploaded: 3, toUpload: 5, bytesUploaded: 1000, bytesToUpload: 3000, bytesDownloaded: 500, bytesToDownload: 1000);

            Assert.Equal(SynchronizationState.Syncing, viewModel.CurrentState);
            // The state line holds the file name only, not its folder.
            Assert.Equal("report.docx", viewModel.StateMessage);
            // 3 done and 5 left: the fourth of eight is in work; 1,500 of 4,000 bytes is 37.5 %.
            Assert.Equal(string.Format(Messages.SynchronizationSubState_SyncingFormat, 4, 8, 37.5.ToString("F1")), viewModel.SubStateMessage);
            // Both directions add up: 1,000 bytes uploaded plus 500 downloaded makes 1,500, out of
            // 3,000 plus 1,000 makes 4,000.
            Assert.Equal(1500, viewModel.ProcessedByteCount);
            Assert.Equal(4000, viewModel.TotalByteCount);
        }

        [Fact]
        public void ASyncErrorShowsOnceTheUserAcknowledgesItAndElseTheQuotaIsShown()
        {
            rig.SyncService.On("GetDefaultStorageEndpointQuota", a => new Quota(activeBytes: 100, storageCapacityInBytes: 1000,
                quotaAllocationType: Dordalor.Client.Rest.QuotaAllocationType.StorageVaultQuota));

            var unacknowledged = Shown(uploadErrors: true);
            Assert.Equal(SynchronizationState.Synced, unacknowledged.CurrentState);
            Assert.Equal(Messages.SynchronizationState_Synced, unacknowledged.StateMessage);
            // Only the fixed text before the first placeholder is compared, so the check does not
            // depend on how the quota amounts are formatted.
            Assert.StartsWith(Messages.SynchronizationSubState_SyncedFormat.Split('{')[0], unacknowledged.SubStateMessage);

            // Errors are shown only while the user is acknowledging them, and reading them clears
            // the flag, as checked below.
            rig.UILocator.IsUserAcknowledgingSyncErrors = true;
            var acknowledged = Shown(uploadErrors: true);
            Assert.Equal(SynchronizationState.SyncError, acknowledged.CurrentState);
            Assert.Equal(Messages.SynchronizationState_SyncError, acknowledged.StateMessage);
            // The error state has no sub-state line.
            Assert.Null(acknowledged.SubStateMessage);
            Assert.False(rig.UILocator.IsUserAcknowledgingSyncErrors);
        }

        [Fact]
        public void AFolderKeepsSyncingWhenTheConfirmationIsClosedWithoutAnAnswer()
        {
            // Closing the dialog without an answer gives null, which counts as no.
            rig.UILocator.ShowDialogWindow = dialog => null;

            ExplorerIntegration.UnMapWithConfirmation(rig.UILocator, SetupRig.Folder(5, "Team"));

            Assert.Empty(rig.SyncService.CallsTo("UnMap"));
        }

        [Fact]
        public void AFolderIsExcludedOnlyAfterTheUserConfirms()
        {
            var folder = Path.Combine(Path.GetTempPath(), "sync", "Archive");
            // The handler captures this variable, so the second call gets the new answer.
            bool? answer = false;
            rig.UILocator.ShowDialogWindow = dialog => answer;

            FolderExcludeIncludeHandler.HandleDisplayExcludeFolder(rig.UILocator, folder);
            Assert.Empty(rig.SyncService.CallsTo("ExcludeWithErrorNotification"));

            answer = true;
            FolderExcludeIncludeHandler.HandleDisplayExcludeFolder(rig.UILocator, folder);
            var call = Assert.Single(rig.SyncService.CallsTo("ExcludeWithErrorNotification"));
            Assert.Equal(new object[] { ExclusionType.IndividualFolder, folder }, call);
        }

        [Fact]
        public void AFolderStopsSyncingOnlyAfterTheUserConfirmsAndARefusalIsShown()
        {
            var folder = SetupRig.Folder(5, "Team");
            bool? answer = false;
            var refused = new List<CanUnmap>();
            rig.UILocator.ShowDialogWindow = dialog => answer;
            rig.UILocator.ShowCanNotUnmapSyncPointAlertWindow = (message, reason) => refused.Add(reason);

            ExplorerIntegration.UnMapWithConfirmation(rig.UILocator, folder);
            Assert.Empty(rig.SyncService.CallsTo("UnMap"));

            answer = true;
            ExplorerIntegration.UnMapWithConfirmation(rig.UILocator, folder);
            Assert.Equal(folder.Id, Assert.Single(rig.SyncService.CallsTo("UnMap"))[0]);
            Assert.Empty(refused);

            // A refusal from the service reaches the user as an alert with its reason. No
            // exception leaves UnMapWithConfirmation.
            rig.SyncService.On("UnMap", a => { throw new CantUnmapException(folder, CanUnmap.CanNotUnmapBackupFolder); });
            ExplorerIntegration.UnMapWithConfirmation(rig.UILocator, folder);
            Assert.Equal(CanUnmap.CanNotUnmapBackupFolder, Assert.Single(refused));
        }
    }
}
