/*
 * On startup, picks up work on tracked files and folders that was left unfinished by republishing
 * the IO event that matches each item's stored sync state. `Initialize` must run before `Start`:
 * it creates the fiber and the two subscriptions that `Start` and later callbacks dispose. `Start`
 * records every mapped sync point; when cloud event processing ends for one of them, its folders
 * and files are resumed once, between scanner-started and scanning-completed events. Sync points
 * that get unmapped are dropped, and once none remain both subscriptions are disposed.
 * `Resume(SyncPoint)` lets other code request the same replay on the fiber.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Retlang.Core;
using Retlang.Fibers;
using Dordalor.Client.Cache;
using Dordalor.Client.IO;
using Dordalor.Client.Scan;
using Dordalor.Client.Sync;
using Dordalor.Client.SyncStatus;

#endregion

namespace Dordalor.Client.Startup
{
  public class Resumer : IResumer, IInitializable, IStartable
  {
    /// <summary>
    /// Mapped sync points that have not been resumed yet; entries leave when resumed or unmapped,
    /// and an empty set ends both subscriptions.
    /// </summary>
    private readonly HashSet<SyncPointId> syncPointsToResume =
      new HashSet<SyncPointId>();

    private static readonly ILog log = LogManager.GetLogger(typeof(Resumer));
    private ServiceLocator serviceLocator;
    private ISyncDataCache syncDataCache;
    private IScanStrategy scanStrategy;
    private IUnsubscriber unsubscribeFromCloudEventProcessingEnded;
    private IUnsubscriber unsubscribeFromSyncPointUnMapped;
    private IFiber fiber;

    public void Initialize(ServiceLocator serviceLocator)
    {
      this.serviceLocator = serviceLocator;
      syncDataCache = serviceLocator.Cache.SyncDataCache;
      scanStrategy = serviceLocator.Scan.ScanStrategy;
      // Both subscription callbacks below are delivered on this fiber, as is the work queued by
      // `Resume(SyncPoint)`.
      fiber = serviceLocator.Threading.CreateNewFiber(this);

      unsubscribeFromCloudEventProcessingEnded =
        serviceLocator.Events.CloudEventProcessingEnded.Subscribe(fiber, StartSyncPointIfNeeded);

      unsubscribeFromSyncPointUnMapped = serviceLocator.Sync.SyncPointUnMapped.Subscribe(fiber,
        sp =>
        {
          syncPointsToResume.Remove(sp.OriginalSyncPoint.Id);
          UnsubscribeIfNeeded();
        });
    }

    public void Start()
    {
      // Only mapped sync points are recorded; if there are none, the subscriptions are disposed
      // right away and nothing is resumed.
      syncPointsToResume.UnionWith(serviceLocator.Sync.SyncPointSet.Where(sp => sp.State.IsMapped()).Select(sp => sp.Id));
      UnsubscribeIfNeeded();
    }

    private void UnsubscribeIfNeeded()
    {
      if (syncPointsToResume.Count == 0)
      {
        unsubscribeFromCloudEventProcessingEnded.Dispose();
        unsubscribeFromSyncPointUnMapped.Dispose();
      }
    }

    private void StartSyncPointIfNeeded(SyncPoint syncPoint)
    {
      // Only the first end-of-processing event for each recorded sync point triggers a replay;
      // later events, or events for sync points never recorded, return here.
      if (!syncPointsToResume.Contains(syncPoint.Id))
      {
        return;
      }

      // The id is removed before republishing, so a replay that throws is not attempted again for
      // this sync point.
      syncPointsToResume.Remove(syncPoint.Id);
      UnsubscribeIfNeeded();
      try
      {
        // The `finally` guarantees that `ScanningCompleted` follows `ScannerStarted` even when
        // republishing throws.
        serviceLocator.Scan.ScannerStarted.Publish(null);

        RepublishEventsForFilesAndFolders(syncPoint);
      }
      finally
      {
        serviceLocator.Scan.ScanningCompleted.Publish(null);
      }
    }

    private void RepublishEventsForFilesAndFolders(SyncPoint syncPoint)
    {
      IEnumerable<TrackedFolder> allTrackedFolders = syncDataCache.AllTrackedFoldersInSyncPoint(syncPoint.Id);
      IEnumerable<TrackedFile> allTrackedFiles = syncDataCache.AllTrackedFilesInSyncPoint(syncPoint.Id);
      // Sorting by depth publishes parents before their contents: a folder at depth 1 goes before
      // a file inside it at depth 2. `OrderBy` is stable and folders are concatenated first, so at
      // equal depth folders precede files.
      TrackedItem[] orderedDirsAndFiles =
        allTrackedFolders.Cast<TrackedItem>().Concat(allTrackedFiles)
          .OrderBy(ti => ti.SyncPath.DepthLevel).ToArray();

      foreach (TrackedItem trackedItem in orderedDirsAndFiles)
      {
        if (trackedItem is TrackedFolder trackedFolder)
        {
          Resume(trackedFolder);
        }
        else if (trackedItem is TrackedFile trackedFile)
        {
          Resume(trackedFile);
        }
        else
        {
          log.Error(
            $"RepublishEventsForFilesAndFolders not expected tracked item {trackedItem}; type: {trackedItem.GetType()}; trackedFolders: {nameof(allTrackedFolders)}; trackedFiles: {nameof(allTrackedFiles)}");
        }
      }
    }

    public void Resume(SyncPoint syncPoint)
    {
      // Runs later on the fiber; unlike the startup path it neither checks nor changes the pending
      // set and publishes no scanner start or completion events.
      fiber.Enqueue(() => RepublishEventsForFilesAndFolders(syncPoint));
    }

    public void Resume(TrackedFolder trackedFolder)
    {
      var message = $"Resuming handling of a tracked folder {trackedFolder.SyncPath} in a state '{trackedFolder.SyncDirState}'";

      // Folder states with pending local work are republished as create, delete or move events;
      // the listed settled or failed states need nothing.
      switch (trackedFolder.SyncDirState)
      {
        case SyncDirState.Added:
          log.Info(message);
          serviceLocator.IO.FolderCreated.Publish(trackedFolder);
          break;

        case SyncDirState.Removed:
        case SyncDirState.ConfirmRemoved:
          log.Info(message);
          serviceLocator.IO.FolderDeleted.Publish(trackedFolder);
          break;

        case SyncDirState.Moved:
          log.Info(message);
          serviceLocator.IO.FolderMoved.Publish(trackedFolder);
          break;

        // We can ignore operations with a folder that's in one of these states.
        case SyncDirState.Synchronized:
        case SyncDirState.AddedInCloud:
        case SyncDirState.CantCreate:
        case SyncDirState.CantDelete:
        case SyncDirState.CantSyncWithCloud:
        case SyncDirState.Unscanned:
          break;

        default:
          log.Error($"Resuming handling of a tracked folder in a state {trackedFolder.SyncDirState} for folder {trackedFolder.SyncPath}. That state is not handled.");
          // Unknown states are only logged unless a debugger is attached, in which case execution
          // breaks here.
          if (System.Diagnostics.Debugger.IsAttached)
          {
            System.Diagnostics.Debugger.Break();
          }
          break;
      }
    }

    public void Resume(TrackedFile trackedFile)
    {
      // Each pending file state is mapped to the IO event that continues its handling; files the
      // scan strategy may not submit are left in their state without an event.
      switch (trackedFile.SyncState)
      {
        case SyncState.CheckIfUpdated:
        case SyncState.Updated_Rehash:
        case SyncState.Added_NeedsHash:
          log.InfoFormat("Resuming handling of a tracked file {0} in a state '{1}'", trackedFile.SyncPath,
            trackedFile.SyncState);
          serviceLocator.IO.FileCreatedOrModified.Publish(trackedFile);
          break;

        case SyncState.Downloaded:
          log.InfoFormat("Resuming handling of a tracked file {0} in a state '{1}'", trackedFile.SyncPath, trackedFile.SyncState);
          serviceLocator.IO.FileDownloaded.Publish(trackedFile);
          break;

        case SyncState.Added:
        case SyncState.Updated:
          // When `CanSubmitFile` is false nothing is published and the file stays in its current
          // state.
          if (!scanStrategy.CanSubmitFile(trackedFile))
          {
            break;
          }

          log.InfoFormat("Resuming handling of a tracked file {0} in a state '{1}'", trackedFile.SyncPath,
            trackedFile.SyncState);
          serviceLocator.IO.FileReadyForUpload.Publish(trackedFile);
          break;

        case SyncState.CantUpload:
          // A failed upload is retried only when its stored reason allows a retry and the scan
          // strategy accepts the file.
          if (!trackedFile.CantChangeReason.ShouldRetryUpload() || !scanStrategy.CanSubmitFile(trackedFile))
          {
            break;
          }

          log.InfoFormat("Resuming handling of a tracked file {0} in a state '{1}'", trackedFile.SyncPath,
            trackedFile.SyncState);
          serviceLocator.IO.FileReadyForUpload.Publish(trackedFile);
          break;

        // Unlike `Removed`, a `ConfirmRemoved` file is published for deletion without asking the
        // scan strategy.
        case SyncState.ConfirmRemoved:
          log.InfoFormat("Resuming handling of a tracked file {0} in a state 'ConfirmRemoved'", trackedFile.SyncPath);
          serviceLocator.IO.FileDeleted.Publish(trackedFile);
          break;

        case SyncState.Removed:
          if (!scanStrategy.CanSubmitFile(trackedFile))
          {
            break;
          }

          log.InfoFormat("Resuming handling of a tracked file {0} in a state 'Removed'", trackedFile.SyncPath);
          serviceLocator.IO.FileDeleted.Publish(trackedFile);
          break;

        // Every moved variant, whether or not its content changed, is handed to the same
        // moved-file event.
        case SyncState.Moved:
        case SyncState.Moved_CheckIfChanged:
        case SyncState.Moved_Updated_NeedsHash:
        case SyncState.Moved_Updated:
        case SyncState.Moved_VisibleInSyncDrive:
          log.InfoFormat("Resuming handling of a tracked file {0} in a state 'Moved'", trackedFile.SyncPath);
          serviceLocator.IO.FileMoved.Publish(trackedFile);
          break;

        // These states don't require handing over.
        case SyncState.Synchronized:
        case SyncState.AddedInCloud:
        case SyncState.CanNotDownload:
        case SyncState.CantDelete:
        case SyncState.ReplacedByMove:
        case SyncState.VisibleInSyncDrive:
          break;

        default:
          log.Error(
            $"Resuming handling of a tracked file in a state {trackedFile.SyncState} for file {trackedFile.SyncPath}. That state is not handled.");
          if (System.Diagnostics.Debugger.IsAttached)
          {
            System.Diagnostics.Debugger.Break();
          }

          break;
      }
    }
  }

  /// <summary>
  /// `Resume(SyncPoint)` queues a full replay of a sync point, while the other two overloads
  /// republish a single item synchronously on the calling thread.
  /// </summary>
  public interface IResumer
  {
    void Resume(SyncPoint syncPoint);

    void Resume(TrackedFolder trackedFolder);

    void Resume(TrackedFile trackedFile);
  }
}
