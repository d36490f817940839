/*
 * Builds a snapshot of the client's transfer, scan, hash, sync and disk status, and tells
 * listeners when that snapshot may have changed. StartState subscribes to many service events, and
 * each one publishes into batchChannel. SubscribeToLast on the fiber throttles that channel to the
 * last message per 100 ms window, so each window raises one null message on Changed. Listeners
 * then call GetCurrentState, which reads every value live from the services. The smaller classes
 * are immutable carriers for sync-point browse requests, favorite and include refusals, and
 * deleted or downloaded file records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Retlang.Channels;
using Retlang.Core;
using Retlang.Fibers;
using Dordalor.Client.Cache;
using Dordalor.Client.Hash;
using Dordalor.Client.Scan;
using Dordalor.Client.Sync;
using Dordalor.Client.Threading;
using Dordalor.Client.Upload;

namespace Dordalor.Client.Service
{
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
		/// Callbacks subscribed with this fiber run on it. These include the throttled channels and
		/// the handlers that set startedScanning and gotDownloadCount.
		/// </summary>
		private readonly IFiber fiber;
		private readonly IChannel<TransferStateCount> transferStateChannel;
		private readonly IChannel<object> batchChannel;

		/// <summary>
		/// Both flags feed isSync. The sync flag stays false only while neither a scan has started
		/// nor a download count has arrived.
		/// </summary>
		private bool startedScanning;
		private bool gotDownloadCount;

		public ApplicationState(ServiceLocator serviceLocator)
		{
			this.serviceLocator = serviceLocator;
			this.fiber = serviceLocator.Threading.CreateNewFiber(this);

			// Every state source publishes here instead of on Changed, so a burst of events
			// becomes a single notification.
			this.batchChannel = new Channel<object>();
			IChannel<object> changed = new Channel<object>();
			Changed = changed;

			// The payload is ignored and subscribers to Changed receive null. They must pull the
			// details through GetCurrentState.
			Action<object> publishAction = x => changed.Publish(null);
			// For example, ten publishes inside one 100 ms window produce a single Changed message
			// carrying the last one.
			this.batchChannel.SubscribeToLast(
				fiber,
				publishAction,
				(int)TimeSpan.FromSeconds(0.1).TotalMilliseconds);

			IChannel<UISettingsChangedEventArgs> uiSettingsChanged = serviceLocator.Events.UISettingsChanged;

			// Turning on HideErrorNotifications raises Changed at once, on the thread that raised
			// the settings event. It bypasses the 100 ms batching so the UI can drop error state
			// without delay.
			uiSettingsChanged.SubscribeOnProducerThreads(
				settings =>
				{
					if (settings.HideErrorNotifications)
					{
						publishAction(null);
					}
				});

			this.transferStateChannel = new Channel<TransferStateCount>();
            this.transferState = serviceLocator.TransferState;
			this.uploader = serviceLocator.Upload.Uploader;
			this.uploadChecker = serviceLocator.Upload.UploadChecker;
			this.pauser = serviceLocator.Threading.Pauser;
			this.scanner = serviceLocator.Scan.Scanner;
			this.hasher = serviceLocator.Hash.Hasher;
			this.syncPointSet = serviceLocator.Sync.SyncPointSet;
		    this.submitter = serviceLocator.Sync.Submitter;
			this.quotaSet = serviceLocator.Sync.QuotaSet;
		}

		public void StartState()
		{
			// Transfer count changes pass through two throttles: 500 ms here, then the 100 ms
			// batch. A stream of count updates therefore refreshes the UI at most about twice a
			// second.
			this.transferStateChannel.SubscribeToLast(this.fiber, stateCount => this.batchChannel.Publish(null), (int)TimeSpan.FromSeconds(0.5).TotalMilliseconds);
			transferState.CountChanged += (sender, e) => transferStateChannel.Publish(e.Item);

			// This runs on the fiber, so the flag is written on the same thread as the other fiber
			// callbacks.
			this.serviceLocator.Sync.DownloadCountReceived.Subscribe(this.fiber, x =>
				{
					this.gotDownloadCount = true;
					this.batchChannel.Publish(null);
				});
			this.serviceLocator.IO.FileReadyForUpload.SubscribeOnProducerThreads(_ => this.batchChannel.Publish(null));

			this.serviceLocator.Upload.UploadQueueChanged.SubscribeOnProducerThreads(_ => this.batchChannel.Publish(null));
			this.serviceLocator.Threading.Paused.SubscribeOnProducerThreads(_ => this.batchChannel.Publish(null));
			this.serviceLocator.Threading.Resumed.SubscribeOnProducerThreads(_ => this.batchChannel.Publish(null));
			this.serviceLocator.Events.ScanCountChanged.SubscribeOnProducerThreads(_ => this.batchChannel.Publish(null));
			this.serviceLocator.Hash.HashQueueCountChanged.SubscribeOnProducerThreads(_ => this.batchChannel.Publish(null));
			this.serviceLocator.Download.DownloadingFile.SubscribeOnProducerThreads(_ => this.batchChannel.Publish(null));
			this.serviceLocator.Upload.UploadingFile.SubscribeOnProducerThreads(_ => this.batchChannel.Publish(null));
			this.serviceLocator.Events.SessionConnectionMessage.Subscribe(this.fiber, _ => this.batchChannel.Publish(null));

			// With a mapped sync point, isSync waits for the first ScanningFolder event or a
			// download count. With none, both flags are set at once, so isSync depends only on
			// whether any storage endpoint exists.
			if (syncPointSet.Any(syncPoint => syncPoint.State.IsMapped()))
			{
				// The variable is declared before the Subscribe call so the handler can capture it
				// and dispose its own subscription after the first event. The null check covers a
				// callback that runs before Subscribe has returned.
				IUnsubscriber scanningFolderUnsubscriber = null;
				scanningFolderUnsubscriber = this.serviceLocator.Events.ScanningFolder.Subscribe(this.fiber,
					_ =>
					{
						this.startedScanning = true;
						this.batchChannel.Publish(null);
						if (scanningFolderUnsubscriber != null)
						{
							scanningFolderUnsubscriber.Dispose();
							scanningFolderUnsubscriber = null;
						}
					});
			}
			else
			{
				this.startedScanning = true;
				this.gotDownloadCount = true;
			}

			// This handler stays subscribed whether or not sync points are mapped. Every scanner
			// start sets the flag again and triggers a refresh.
			this.serviceLocator.Scan.ScannerStarted.Subscribe(this.fiber,
					_ =>
					{
						this.startedScanning = true;
						this.batchChannel.Publish(null);
					});

            this.serviceLocator.MetaData.VerificationStarted.SubscribeOnProducerThreads(_ => this.batchChannel.Publish(null));
            this.serviceLocator.MetaData.VerificationFinished.SubscribeOnProducerThreads(_ => this.batchChannel.Publish(null));
            this.serviceLocator.MetaData.BackgroundRecoveryStateChanged.SubscribeOnProducerThreads(_ => this.batchChannel.Publish(null));
			this.serviceLocator.Events.CloudEventProcessingStarted.SubscribeOnProducerThreads(_ => this.batchChannel.Publish(null));
			this.serviceLocator.Events.CloudEventProcessingEnded.SubscribeOnProducerThreads(_ => this.batchChannel.Publish(null));
            // This is a plain .NET event, so the handler runs on whichever thread raises
            // CheckCountChanged.
            this.uploadChecker.CheckCountChanged += (o, e) => this.batchChannel.Publish(null);
		    this.serviceLocator.Sync.NumUnsubmittedFilesChanged.Subscribe(this.fiber, _ => this.batchChannel.Publish(null));
		    this.serviceLocator.Sync.NumUnsubmittedDirectoriesChanged.Subscribe(this.fiber, _ => this.batchChannel.Publish(null));
			this.serviceLocator.Events.QuotaThresholdMessage.Subscribe(this.fiber, _ => this.batchChannel.Publish(null));
			this.serviceLocator.Events.DiskFullMessage.Subscribe(this.fiber, _ => this.batchChannel.Publish(null));
			this.serviceLocator.Events.DiskSpaceLowMessage.Subscribe(this.fiber, _ => this.batchChannel.Publish(null));
		}

		public ISubscriber<object> Changed { get; private set; }

		/// <summary>
		/// Called on demand from any thread. It does not run on the fiber and does not read the
		/// batched messages; it queries the uploader, download controller, scanner, hasher and
		/// other services directly.
		/// </summary>
		public TransferInformation GetCurrentState()
		{
			var currentUploads = new List<TransferItem>();
			// Queue entries are flattened into their tracked files. A TransferItem is added only
			// when UseAncestor invokes its callback, and that item carries the ancestor's Id, the
			// file's Length.Value and a progress of 0.
			foreach (TrackedFile uploadTrackedFile in this.uploader.UploadQueue.SelectMany(x => x.TrackedFiles))
			{
				this.serviceLocator.Sync.SyncPointSet.UseAncestor(uploadTrackedFile.SyncPath, ancestor => currentUploads.Add(new TransferItem(uploadTrackedFile.SyncPath.CalculateOriginalPath(), uploadTrackedFile.Length.Value, 0, ancestor.Id)));
			}

			int uploadTotal;
			int uploadCompleted;
			long uploadTotalBytes;
			long uploadCompletedBytes;
			this.uploader.GetUploadStatus(out uploadTotal, out uploadCompleted, out uploadTotalBytes, out uploadCompletedBytes);

			int downloadTotal;
			int downloadCompleted;
			long downloadTotalBytes;
			long downloadCompletedBytes;
			this.serviceLocator.Download.DownloadController.GetDownloadStatus(out downloadTotal, out downloadCompleted, out downloadTotalBytes, out downloadCompletedBytes);

			TransferStateCount stateCount = this.transferState.GetCount();
			bool ipcPaused = this.pauser.Paused;
			// Scanning counts as active when any unscanned count is positive. For example, 0
			// directories + 3 files + 0 platform items = 3 > 0, which gives true.
			bool isScanning = this.scanner.NumUnscannedDirectories + this.scanner.NumUnscannedFiles + this.scanner.NumUnscannedPlatformSpecificItems > 0;
			bool isHashing = this.hasher.HashQueue.Any();
			bool isBackgroundRecovery = this.serviceLocator.MetaData.MetaDataVerifierController.IsBackgroundRecoveryInProgress;
			bool isConnected = this.serviceLocator.Sync.Session.Connected;
		    // Besides the start flags, this also requires at least one storage endpoint. With no
		    // endpoints it is false even after scanning starts.
		    bool isSync = (this.startedScanning || this.gotDownloadCount) && this.serviceLocator.Sync.StorageEndpointSet.Any();
            bool isDefaultStorageQuotaExceeded = quotaSet.IsDefaultStorageVaultOverQuota;
		    bool isProcessingCloudEvents = this.serviceLocator.CloudEvents.CloudEventTracker.ProcessingCloudEvents;
			bool pausedDueToFullDisk = this.serviceLocator.Download.DownloadController.PausedDueToFullDisk;
			bool pausedDueToDiskSpaceLow = this.serviceLocator.Download.DownloadController.PausedDueToDiskSpaceLow;
			// Select is deferred, so the current downloads are read when the result is enumerated,
			// not here. A missing CloudLength is reported as 0.
			IEnumerable<TransferItem> currentDownloads = this.serviceLocator.Download.DownloadController.CurrentDownloads.Select(
				x => new TransferItem(x.SyncPath.CalculateOriginalPath(), x.CloudLength ?? 0, 0, x.SyncPointId));

			// Download values come before upload values. The download controller's counts are
			// passed as completed then total, while the transfer-state counts are passed as total
			// then completed; the uploader's counts follow the same pattern.
			return new TransferInformation(
				ipcPaused,
				isScanning,
				isHashing,
				isBackgroundRecovery,
				isConnected,
				isSync,
				isDefaultStorageQuotaExceeded,
				isProcessingCloudEvents,
				pausedDueToFullDisk,
				pausedDueToDiskSpaceLow,
				currentDownloads,
				downloadCompleted,
				downloadTotal,
				stateCount.DownloadTotal,
				stateCount.DownloadCompleted,
				currentUploads,
				uploadCompleted,
				uploadTotal,
				stateCount.UploadTotal,
				stateCount.UploadCompleted,
				this.uploadChecker.CheckFileQueueCount,
				this.submitter.NumUnsubmittedFiles,
				this.submitter.NumUnsubmittedDirectories,
				this.serviceLocator.Cache.SyncDataCache.IsCacheInitialized && (this.serviceLocator.Upload.Uploader.Errors || this.serviceLocator.Cache.SyncDataCache.IsAnyFileCantUpload),
				this.serviceLocator.Download.DownloadController.Errors);
		}
	}

	/// <summary>
	/// Identifies a sync point to browse, with an optional path inside it. The one-argument
	/// constructor leaves PathDetails null.
	/// </summary>
	public class BrowseSyncpointDetails
	{
		public BrowseSyncpointDetails(SyncPoint syncPoint)
			:this(syncPoint, null)
		{
		}

		public BrowseSyncpointDetails(SyncPoint syncPoint, string path)
		{
			// A null sync point is rejected with an ArgumentException; a null path is allowed.
			if (syncPoint == null)
			{
				throw new ArgumentException(@"syncpointId");
			}

			Syncpoint = syncPoint;
			PathDetails = path;
		}

		public SyncPoint Syncpoint { get; private set; }
		public string PathDetails { get; private set; }
	}

	/// <summary>
	/// Immutable pairing of a path with the reason it could not be favorited.
	/// </summary>
	public class CanNotFavoriteEventArgs
	{
		private readonly SyncPath syncPath;
		private readonly Drive.CanNotFavoriteReason reason;

		public CanNotFavoriteEventArgs(SyncPath syncPath, Drive.CanNotFavoriteReason reason)
		{
			this.syncPath = syncPath;
			this.reason = reason;
		}

		public SyncPath SyncPath
		{
			get
			{
				return syncPath;
			}
		}

		public Drive.CanNotFavoriteReason Reason
		{
			get
			{
				return reason;
			}
		}
	}	
	
	/// <summary>
	/// Immutable pairing of a path that could not be included with a Mandatory flag.
	/// </summary>
	public class CanNotIncludeEventArgs
	{
		public CanNotIncludeEventArgs(SyncPath syncPath, bool mandatory)
		{
			this.SyncPath = syncPath;
			this.Mandatory = mandatory;
		}

		public bool Mandatory { get; private set; }
		public SyncPath SyncPath { get; private set; }
	}

	/// <summary>
	/// Carries only a message and adds no members to Exception.
	/// </summary>
	public class ConcurrencyException : Exception
	{
		public ConcurrencyException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// Immutable record of a deleted file's path and the sync point it belonged to.
	/// </summary>
	public class DeletedFile
	{
		private readonly string path;
		private readonly SyncPointId syncPointId;

		public DeletedFile(string path, SyncPointId syncPointId)
		{
			this.path = path;
			this.syncPointId = syncPointId;
		}

		public string Path
		{
			get
			{
				return path;
			}
		}

		public SyncPointId SyncPointId
		{
			get
			{
				return syncPointId;
			}
		}
	}

	/// <summary>
	/// Immutable record of a downloaded file. It holds the local path, the virtual path, the owning
	/// sync point and whether the file is favorited.
	/// </summary>
	public class DownloadedFile
	{
		private readonly string path;
		private readonly string virtualPath;
		private readonly SyncPointId syncPointId;
		public DownloadedFile(string path, string virtualPath, SyncPointId syncPointId, bool isFavorited = false)
		{
			this.path = path;
			this.virtualPath = virtualPath;
			this.syncPointId = syncPointId;
			this.isFavorited = isFavorited;
		}

		/// <summary>
		/// Derives every field from the sync point and tracked file. The path is the file's
		/// original path. The virtual path is the parent's virtual path joined to the file's
		/// original name by plain concatenation.
		/// </summary>
		public DownloadedFile(SyncPoint syncPoint, TrackedFile trackedFile)
		{
			this.syncPointId = syncPoint.Id;
			this.path = trackedFile.SyncPath.CalculateOriginalPath();
			this.virtualPath = PathUtil.GetVirtualPath(syncPoint, trackedFile.SyncPath.ParentSyncPath) + trackedFile.SyncPath.OriginalName;
			// A file counts as favorited when it is favorited itself or inherits it, as decided by
			// IsFavoritedOrInherited.
			this.isFavorited = trackedFile.Favorite.IsFavoritedOrInherited();
		}

		public string Path
		{
			get
			{
				return path;
			}
		}

		public string VirtualPath
		{
			get
			{
				return virtualPath;
			}
		}

		public SyncPointId SyncPointId
		{
			get
			{
				return syncPointId;
			}
		}

		private readonly bool isFavorited;

		public bool IsFavorited
		{
			get
			{
				return this.isFavorited;
			}
		}
	}
}
