/*
 * Keeps the user interface informed of sync progress by funnelling many service events into one
 * batching channel. Each event is only a nudge with no payload, and after a 0.1 second window the
 * latest nudge builds a fresh TransferInformation snapshot and publishes it on Changed. The
 * constructor wires the fiber, the batching and the Changed channel, and caches services from the
 * locator. StartState must be called afterwards to attach the event sources; until then only the
 * settings hook publishes. GetCurrentState reads live values from the uploader, downloader,
 * scanner, hasher, session and quota set, and can also be called directly for an on-demand
 * snapshot.
 */
using System;
using System.Linq;
using Retlang.Channels;
using Retlang.Core;
using Retlang.Fibers;
using Dordalor.Client.Cache;
using Dordalor.Client.Download;
using Dordalor.Client.Hash;
using Dordalor.Client.IO;
using Dordalor.Client.Notifications;
using Dordalor.Client.Scan;
using Dordalor.Client.Sync;
using Dordalor.Client.Threading;
using Dordalor.Client.Upload;

namespace Dordalor.Client.Service
{
    /// <summary>
    /// Encapsulates state of the world that is suitable for creating
    /// UX from.
    /// </summary>
    public class ApplicationState : IApplicationState
    {
        private readonly ServiceLocator serviceLocator;
        private readonly ITransferState transferState;
        private readonly IUploadChecker uploadChecker;
        private readonly IUploader uploader;
        private readonly IPauser pauser;
        private readonly IScanner scanner;
        private readonly IHasher hasher;
        private readonly ISyncPointSet syncPointSet;
        private readonly ISubmitter submitter;
        private readonly IQuotaSet quotaSet;
        /// <summary>
        /// Fiber on which batched snapshots are built and the Subscribe(fiber, ...) handlers run,
        /// including the handlers that set the two flags below.
        /// </summary>
        private readonly IFiber fiber;
        /// <summary>
        /// Carries transfer-count changes into a slower 0.5 second throttle before they reach the
        /// batch channel.
        /// </summary>
        private readonly IChannel<TransferStateCount> transferStateChannel;
        /// <summary>
        /// Nudge channel where only the latest message per window matters, so null is published as
        /// the message.
        /// </summary>
        private readonly IChannel<object> batchChannel;
        /// <summary>
        /// True once scanning is known to have begun, or set at once when no sync point is mapped;
        /// together with gotDownloadCount it gates IsStarted.
        /// </summary>
        private bool startedScanning;
        /// <summary>
        /// Set when a download count arrives from the sync service, or at once when no sync point
        /// is mapped.
        /// </summary>
        private bool gotDownloadCount;

        public ApplicationState(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            fiber = serviceLocator.Threading.CreateNewFiber(this);
            batchChannel = new Channel<object>();
            var changed = new Channel<TransferInformation>();
            Changed = changed;
            // Builds a new snapshot on every call and ignores its argument, because the nudges
            // carry no data.
            Action<object> publishAction = _ => changed.Publish(GetCurrentState());
            // SubscribeToLast delivers only the most recent message once the 100 ms interval has
            // passed, so a burst of fifty nudges inside that window yields a single snapshot on
            // the fiber.
            batchChannel.SubscribeToLast(fiber, publishAction, (int)TimeSpan.FromSeconds(0.1).TotalMilliseconds);
            // When error notifications become hidden, a snapshot is published straight away on the
            // producer's thread, skipping the batch delay.
            serviceLocator.Events.UISettingsChanged.SubscribeOnProducerThreads(settings =>
            {
                if (settings.HideErrorNotifications)
                    publishAction(null);
            });
            transferStateChannel = new Channel<TransferStateCount>();
            transferState = serviceLocator.TransferState;
            uploader = serviceLocator.Upload.Uploader;
            uploadChecker = serviceLocator.Upload.UploadChecker;
            pauser = serviceLocator.Threading.Pauser;
            scanner = serviceLocator.Scan.Scanner;
            hasher = serviceLocator.Hash.Hasher;
            syncPointSet = serviceLocator.Sync.SyncPointSet;
            submitter = serviceLocator.Sync.Submitter;
            quotaSet = serviceLocator.Sync.QuotaSet;
        }

        /// <summary>
        /// Subscribe to various applicable channels so that every time
        /// something changes we can publish a new ApplicationState
        /// for those in the UX to absorb.
        /// </summary>
        public void StartState()
        {
            // Transfer counts pass through a 0.5 second last-value throttle and then the 0.1
            // second batch, so a count change shows up after up to about 0.6 seconds.
            transferStateChannel.SubscribeToLast(fiber, stateCount =>
            {
                batchChannel.Publish(null);
            }, (int)TimeSpan.FromSeconds(0.5).TotalMilliseconds);
            // CountChanged is an ordinary event handler, so its item is pushed onto the channel to
            // reach the fiber-based throttle.
            transferState.CountChanged += (sender, e) =>
            {
                transferStateChannel.Publish(e.Item);
            };
            // This handler runs on the fiber, so the flag write is serialised with the batched
            // snapshot builds.
            serviceLocator.Sync.DownloadCountReceived.Subscribe(fiber, x =>
            {
                gotDownloadCount = true;
                batchChannel.Publish(null);
            });
            // Each of these sources only nudges the batch channel; the snapshot reads current
            // values itself, so the message content does not matter.
            serviceLocator.IO.FileReadyForUpload.SubscribeOnProducerThreads(file => batchChannel.Publish(null));
            serviceLocator.Upload.UploadQueueChanged.SubscribeOnProducerThreads(x => batchChannel.Publish(null));
            serviceLocator.Threading.Paused.SubscribeOnProducerThreads(_ => batchChannel.Publish(null));
            serviceLocator.Threading.Resumed.SubscribeOnProducerThreads(_ => batchChannel.Publish(null));
            serviceLocator.Events.ScanCountChanged.SubscribeOnProducerThreads(_ => batchChannel.Publish(null));
            serviceLocator.Hash.HashQueueCountChanged.SubscribeOnProducerThreads(_ => batchChannel.Publish(null));
            serviceLocator.Download.DownloadingFile.SubscribeOnProducerThreads(_ => batchChannel.Publish(null));
            serviceLocator.Upload.UploadingFile.SubscribeOnProducerThreads(_ => batchChannel.Publish(null));
            serviceLocator.Events.SessionConnectionMessage.Subscribe(fiber, _ => batchChannel.Publish(null));
            // Only when a mapped sync point exists does reporting started wait for scanning or a
            // download count.
            if (syncPointSet.Any(syncPoint => syncPoint.State.IsMapped()))
            {
                // The variable is assigned only after Subscribe returns, so the handler checks it
                // for null before disposing; it unsubscribes after the first folder scan because
                // the flag needs setting only once.
                IUnsubscriber scanningFolderUnsubscriber = null;
                scanningFolderUnsubscriber = serviceLocator.Events.ScanningFolder.Subscribe(fiber, _ =>
                {
                    startedScanning = true;
                    batchChannel.Publish(null);
                    if (scanningFolderUnsubscriber != null)
                    {
                        scanningFolderUnsubscriber.Dispose();
                        scanningFolderUnsubscriber = null;
                    }
                });
            }
            else
            {
                // With nothing mapped there is nothing to wait for, so IsStarted then depends only
                // on a storage endpoint existing.
                startedScanning = true;
                gotDownloadCount = true;
            }
            // A scanner start also marks scanning as begun, whatever the mapping state.
            serviceLocator.Scan.ScannerStarted.Subscribe(fiber, _ =>
            {
                startedScanning = true;
                batchChannel.Publish(null);
            });
            serviceLocator.MetaData.VerificationStarted.SubscribeOnProducerThreads(_ => batchChannel.Publish(null));
            serviceLocator.MetaData.VerificationFinished.SubscribeOnProducerThreads(_ => batchChannel.Publish(null));
            serviceLocator.MetaData.BackgroundRecoveryStateChanged.SubscribeOnProducerThreads(_ => batchChannel.Publish(null));
            serviceLocator.Events.CloudEventProcessingStarted.SubscribeOnProducerThreads(_ => batchChannel.Publish(null));
            serviceLocator.Events.CloudEventProcessingEnded.SubscribeOnProducerThreads(_ => batchChannel.Publish(null));
            // Queue-count events from the upload checker and the submitter feed the same nudge.
            uploadChecker.CheckCountChanged += (sender, e) =>
                batchChannel.Publish(null);
            submitter.SubmitFileQueueCountChanged += (sender, e) =>
                batchChannel.Publish(null);
            submitter.SubmitFolderQueueCountChanged += (sender, e) =>
                batchChannel.Publish(null);
            serviceLocator.Events.QuotaThresholdMessage.Subscribe(fiber, _ => batchChannel.Publish(null));
            serviceLocator.Events.DiskFullMessage.Subscribe(fiber, _ => batchChannel.Publish(null));
            serviceLocator.Events.DiskSpaceLowMessage.Subscribe(fiber, _ => batchChannel.Publish(null));
        }

        /// <summary>
        /// Subscribers receive the batched snapshots; the concrete channel stays private, so
        /// outside code can only subscribe.
        /// </summary>
        public ISubscriber<TransferInformation> Changed { get; private set; }

        /// <summary>
        /// This is the only mechanism that will be used to get the
        /// full set of state information.
        /// </summary>
        public TransferInformation GetCurrentState()
        {
            // Every tracked file of every queued upload becomes an item only if UseAncestor finds
            // a sync point above its path. Length is read with .Value, so each such file needs a
            // known length, and the transferred amount is reported as 0.
            var currentUploads = new System.Collections.Generic.List<TransferItem>();
            foreach (var uploadTrackedFile in uploader.UploadQueue.SelectMany(x => x.TrackedFiles))
            {
                serviceLocator.Sync.SyncPointSet.UseAncestor(uploadTrackedFile.SyncPath, ancestor =>
                {
                    currentUploads.Add(new TransferItem(uploadTrackedFile.SyncPath.CalculateOriginalPath(), uploadTrackedFile.Length.Value, 0, ancestor.Id));
                });
            }
            int numFilesToUpload, numFilesUploadCompleted;
            long numUploadBytesTotal, numUploadBytesCompleted;
            // Only the file counts from the uploader and the downloader are passed on; the byte
            // totals in the snapshot come from the transfer-state count.
            uploader.GetUploadStatus(out numFilesUploadCompleted, out numFilesToUpload, out numUploadBytesTotal, out numUploadBytesCompleted);
            int numFilesToDownload, numFilesDownloaded;
            long numDownloadBytesTotal, numDownloadBytesCompleted;
            serviceLocator.Download.DownloadController.GetDownloadStatus(out numFilesDownloaded, out numFilesToDownload, out numDownloadBytesTotal, out numDownloadBytesCompleted);
            TransferStateCount transferStateCount = transferState.GetCount();
            bool isPaused = pauser.Paused;
            // Scanning is true while any directory, file or platform-specific item is still
            // unscanned; counts of 0, 0 and 2 give true.
            bool isScanning = scanner.NumUnscannedDirectories + scanner.NumUnscannedFiles + scanner.NumUnscannedPlatformSpecificItems > 0;
            bool isHashing = hasher.HashQueue.Any();
            bool isBackgroundRecoveryInProgress = serviceLocator.MetaData.MetaDataVerifierController.IsBackgroundRecoveryInProgress;
            bool isConnected = serviceLocator.Sync.Session.Connected;
            // For example, if scanning has started but no storage endpoint exists yet, this is
            // false and the snapshot reports Starting.
            bool isStarted = (startedScanning || gotDownloadCount) && serviceLocator.Sync.StorageEndpointSet.Any();
            bool isOverQuotra = quotaSet.IsDefaultStorageVaultOverQuota;
            bool isProcessingCloudEvents = serviceLocator.CloudEvents.CloudEventTracker.ProcessingCloudEvents;
            bool isDiskFull = serviceLocator.Download.DownloadController.PausedDueToFullDisk;
            bool diskSpaceLow = serviceLocator.Download.DownloadController.PausedDueToDiskSpaceLow;

            // A lazy query that TransferInformation turns into an array; a download whose cloud
            // length is unknown counts as size 0.
            var currentDownloads = serviceLocator.Download.DownloadController.CurrentDownloads.Select(x => new TransferItem(
                x.SyncPath.CalculateOriginalPath(), x.CloudLength ?? 0, 0, x.SyncPointId
                ));

            // Upload errors count only once the sync data cache is initialised and either the
            // uploader reports errors or some file cannot upload.
            var transferInformation = new TransferInformation(isPaused, isScanning, isHashing, isBackgroundRecoveryInProgress, isConnected, isStarted, isOverQuotra, isProcessingCloudEvents, isDiskFull, diskSpaceLow,
                currentDownloads, numFilesToDownload, numFilesDownloaded, transferStateCount.DownloadTotal, transferStateCount.DownloadCompleted,
                currentUploads, numFilesToUpload, numFilesUploadCompleted, transferStateCount.UploadTotal, transferStateCount.UploadCompleted,
                uploadChecker.CheckFileQueueCount, submitter.NumUnsubmittedFiles, submitter.NumUnsubmittedDirectories,
                serviceLocator.Cache.SyncDataCache.IsCacheInitialized && (serviceLocator.Upload.Uploader.Errors || serviceLocator.Cache.SyncDataCache.IsAnyFileCantUpload), serviceLocator.Download.DownloadController.Errors);
            return transferInformation;
        }
    }
}
