using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using log4net;
using Retlang.Fibers;
using Dordalor.Client.Cache;
using Dordalor.Client.Rest;
using Dordalor.Client.Startup;

namespace Dordalor.Client.Sync
{
    /// <summary>
    /// The sync points of the account, kept in memory, stored in the sync points file and brought
    /// up to date from the server. Every change goes through here and is told on the Sync
    /// channels: added, modified, mapped, unmapped, deleted. Reads may come from any thread; they
    /// see the set as it was when they started.
    /// </summary>
    public class SyncPointSet : ISyncPointSet, IInitializable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(SyncPointSet));
        private static readonly Serializers.XmlSerializer<Serialized.SyncPoint[]> serializer = new Serializers.XmlSerializer<Serialized.SyncPoint[]>();

        private readonly object changeLock = new object();
        private ImmutableDictionary<SyncPointId, SyncPoint> syncPoints = ImmutableDictionary<SyncPointId, SyncPoint>.Empty;
        private ServiceLocator serviceLocator;
        private PersistedStateInFile persistedState;

        public IFiber Fiber { get; private set; }

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            Fiber = serviceLocator.Threading.CreateNewFiber(this);
            this.persistedState = new PersistedStateInFile(serviceLocator.Paths.SyncPointsPath, log,
                "Loading the sync points failed", serviceLocator);
        }

        /// <summary>
        /// Loads the stored sync points and tells that the set is ready.
        /// </summary>
        public void StartState()
        {
            this.persistedState.Load(stream =>
            {
                var stored = (Serialized.SyncPoint[])serializer.Deserialize(stream);
                lock (this.changeLock)
                {
                    this.syncPoints = stored.Select(sp => new SyncPoint(sp, IsCurrentUser(sp.OwnerId)))
                        .ToImmutableDictionary(sp => sp.Id);
                }
            });
            this.serviceLocator.Sync.SyncPointsReady.Publish(null);
            var onExternalDrives = SyncPointsOnExternalDrives;
            if (onExternalDrives.Any())
            {
                this.serviceLocator.Events.SyncPointsOnExternalDrive.Publish(onExternalDrives);
            }
        }

        /// <summary>
        /// Drive sync points take their path from the drive's folder; a drive sync point whose path
        /// lies elsewhere (the drive letter changed) is moved under the drive's folder.
        /// </summary>
        public void SetDriveLetter()
        {
            var driveSyncPath = this.serviceLocator.Drive.DriveHandler.SyncPath;
            if (driveSyncPath == null)
            {
                return;
            }
            foreach (var syncPoint in this.Where(sp => sp.State == SyncPointState.MappedInDrive && sp.SyncPath != null))
            {
                if (syncPoint.SyncPath.ParentSyncPath != driveSyncPath)
                {
                    Replace(syncPoint.SetState(syncPoint.State, driveSyncPath.Append(syncPoint.SyncPath.OriginalName)));
                }
            }
        }

        public void GetSyncPoints()
        {
            foreach (var layer in this.serviceLocator.Sync.RegionalOrchestrationLayerSet.ToArray())
            {
                GetSyncPoints(layer.Id);
            }
        }

        /// <summary>
        /// Asks the server for the sync points of one layer. Sync points the server no longer
        /// lists are deleted; the others are added or updated, keeping how they are mapped here.
        /// </summary>
        public void GetSyncPoints(int regionalOrchestrationLayerId)
        {
            var result = this.serviceLocator.Sync.Session.GetSyncPoints(regionalOrchestrationLayerId, false, true, true, true, (Rest.SyncPointType[])Enum.GetValues(typeof(Rest.SyncPointType)));
            if (result == null || result.SyncPoints == null)
            {
                return;
            }
            var currentUserId = CurrentUserId();
            // The list's metadata token asks the extended metadata service for the sync points' tags.
            var tags = this.serviceLocator.Sync.ExtendedMetadataService.GetSyncpointsTags(result.MetaDataToken, regionalOrchestrationLayerId)
                .ToLookup(t => t.SyncPointId, t => t.Tags);
            var received = result.SyncPoints.Select(r => new SyncPoint(r, currentUserId, tags[r.Id].FirstOrDefault())).ToArray();
            var newestEventIds = result.SyncPoints.Zip(received, (r, sp) => new { sp.Id, r.NewestEventId }).ToDictionary(e => e.Id, e => e.NewestEventId ?? 0);
            var receivedIds = new HashSet<SyncPointId>(received.Select(sp => sp.Id));
            var wipeIds = new HashSet<SyncPointId>(result.SyncPoints.Zip(received, (r, sp) => new { r.RemoteWipe, sp.Id }).Where(e => e.RemoteWipe).Select(e => e.Id));
            var gone = this.Where(sp => sp.Id.RegionalOrchestrationLayerId == regionalOrchestrationLayerId && !receivedIds.Contains(sp.Id)).ToArray();
            var remaining = this.Where(sp => !wipeIds.Contains(sp.Id) && !gone.Contains(sp)).ToArray();
            var remoteWipe = this.serviceLocator.Delete.RemoteWipe;

            // The data of a sync point the service asks to wipe goes from this computer; unmapping
            // it, which the service is told of, acknowledges the wipe.
            if (remoteWipe != null)
            {
                foreach (var wiped in remoteWipe.WipeRequestedSyncpoints(this.Where(sp => wipeIds.Contains(sp.Id)).ToArray(), remaining))
                {
                    UpdateSyncPoint(wiped.SetState(SyncPointState.Unmapped, null));
                }
            }
            foreach (var syncPoint in gone)
            {
                remoteWipe?.WipeIfNeeded(syncPoint, remaining);
                RemoveLocally(syncPoint);
            }
            foreach (var syncPoint in received)
            {
                SyncPoint known;
                if (TryGetById(syncPoint.Id, out known))
                {
                    Replace(KeepLocal(syncPoint, known));
                }
                else
                {
                    AddLocally(syncPoint, newestEventIds[syncPoint.Id]);
                }
            }
            this.serviceLocator.Sync.SyncPointsRecieved.Publish(new SyncPointsRecieved(received));
            foreach (var tagged in this.Where(sp => sp.Id.RegionalOrchestrationLayerId == regionalOrchestrationLayerId && tags.Contains(sp.Id.Id)).ToArray())
            {
                this.serviceLocator.Sync.FolderTagsReceived.Publish(tagged);
            }
        }

        /// <summary>
        /// Creates the sync point on the server in the home layer and maps it at syncPath.
        /// </summary>
        public SyncPoint AddSyncPoint(SyncPath syncPath, string name, SyncPointType? type,
            SyncPointState state = SyncPointState.MappedLocally, IEnumerable<Participant> participants = null)
        {
            var layerId = this.serviceLocator.Sync.RegionalOrchestrationLayerSet.HomeRegionalOrchestrationLayer.Id;
            var created = this.serviceLocator.Sync.Session.PostSyncPoints(layerId, new[]
            {
                new Rest.SyncPoint { Name = name, Type = type ?? SyncPointType.Custom, Path = syncPath.CalculateOriginalPath(), Mapped = true }
            }).Single();
            var syncPoint = new SyncPoint(created, CurrentUserId()).SetState(state, syncPath);
            AddLocally(syncPoint, created.NewestEventId ?? 0);
            PostParticipants(syncPoint.Id, participants);
            return syncPoint;
        }

        /// <summary>
        /// Shares a folder inside a sync point as a sync point of its own, mapped implicitly
        /// through its parent.
        /// </summary>
        public SyncPoint AddSubFolderAsSyncPoint(SyncPointId parentSyncPointId, string name, SyncPath syncPath,
            long rootFolderId, IEnumerable<Participant> participants = null)
        {
            var parent = GetById(parentSyncPointId);
            var created = this.serviceLocator.Sync.Session.PostSyncPoints(parentSyncPointId.RegionalOrchestrationLayerId, new[]
            {
                new Rest.SyncPoint { Name = name, Type = SyncPointType.Custom, ParentId = parentSyncPointId.Id, RootFolderId = rootFolderId, Mapped = true }
            }).Single();
            var state = parent.State.IsDrive() ? SyncPointState.ImplicitlyMappedInDrive : SyncPointState.ImplicitlyMappedLocally;
            var syncPoint = new SyncPoint(created, CurrentUserId()).SetState(state, syncPath);
            AddLocally(syncPoint, created.NewestEventId ?? 0);
            PostParticipants(syncPoint.Id, participants);
            return syncPoint;
        }

        public void UpdateSyncPoint(SyncPoint updatedSyncPoint)
        {
            UpdateSyncPoint(updatedSyncPoint, true);
        }

        /// <summary>
        /// A change made here: what the server keeps of it (name, type, where it is mapped) is
        /// sent to the server first, then the sync point is replaced here.
        /// </summary>
        public void UpdateSyncPoint(SyncPoint updatedSyncPoint, bool autoRetry, bool migration = false)
        {
            SyncPoint original;
            if (TryGetById(updatedSyncPoint.Id, out original))
            {
                var before = ToRest(original);
                var after = ToRest(updatedSyncPoint);
                if (before.Name != after.Name || before.Type != after.Type || before.Path != after.Path
                    || before.Mapped != after.Mapped || before.ImplicitlyMapped != after.ImplicitlyMapped)
                {
                    this.serviceLocator.Sync.Session.PutSyncPoint(updatedSyncPoint.Id.RegionalOrchestrationLayerId, updatedSyncPoint.Id.Id, after, autoRetry);
                }
            }
            Replace(updatedSyncPoint);
        }

        /// <summary>
        /// Replaces the sync point with the same id and tells what changed: its mapping first, then
        /// the modification itself. The cache's root folder is added or moved before anyone hears.
        /// </summary>
        private void Replace(SyncPoint updatedSyncPoint)
        {
            SyncPoint original;
            if (!TryGetById(updatedSyncPoint.Id, out original))
            {
                AddLocally(updatedSyncPoint);
                return;
            }
            var channels = this.serviceLocator.Sync;
            var unmapping = original.State.IsMappedOrImplicitlyMapped() && !updatedSyncPoint.State.IsMappedOrImplicitlyMapped();
            if (unmapping)
            {
                channels.SyncPointBeforeUnMap.Publish(original);
            }
            channels.SyncPointModifying.Publish(original);
            var rootFolder = RootFolder(original);
            Store(updatedSyncPoint);
            var cache = this.serviceLocator.Cache.SyncDataCache;
            if (!original.State.IsMappedOrImplicitlyMapped() && updatedSyncPoint.State.IsMappedOrImplicitlyMapped())
            {
                AddRootFolder(updatedSyncPoint, cache != null && cache.TryGetNewestEventId(updatedSyncPoint.Id, out var newestEventId) ? newestEventId : 0, false);
            }
            else if (cache != null && updatedSyncPoint.State.IsMappedOrImplicitlyMapped() && original.SyncPath != updatedSyncPoint.SyncPath)
            {
                var around = GetSyncPointForPath(original.SyncPath);
                this.serviceLocator.IO.Fiber.LockAndRun(nameof(Replace), () => cache.ModifySyncData(modifier =>
                {
                    modifier.UpdateRootFolderSyncPath(updatedSyncPoint);
                    // The sync point mapped around it tracks its folder too: that record moves with it.
                    if (around != null && modifier.TryGetDirectory(around.Id, original.SyncPath, out var folder) && folder.ParentId.HasValue
                        && modifier.TryGetById(folder.ParentId.Value, out TrackedFolder parent) && !modifier.TryGetDirectory(around.Id, updatedSyncPoint.SyncPath, out _))
                    {
                        modifier.MoveTrackedFolder(folder, parent, updatedSyncPoint.SyncPath.OriginalName);
                    }
                }));
                // The sync points mapped implicitly inside it move with it (each moves those inside it in turn).
                foreach (var inside in this.syncPoints.Values.Where(sp => sp.ParentId == updatedSyncPoint.Id && sp.State.IsMappedImplicitly()
                                                                            && sp.SyncPath != null && sp.SyncPath.IsContainedWithin(original.SyncPath)).ToList())
                {
                    Replace(inside.SetState(inside.State, updatedSyncPoint.SyncPath.AppendPath(inside.SyncPath.ToString().Substring(original.SyncPath.ToString().Length))));
                }
            }

            if (!original.State.IsMapped() && updatedSyncPoint.State.IsMapped())
            {
                channels.SyncPointMapped.Publish(updatedSyncPoint);
            }
            else if (!original.State.IsMappedImplicitly() && updatedSyncPoint.State.IsMappedImplicitly())
            {
                channels.SyncPointImplicitlyMapped.Publish(updatedSyncPoint);
            }
            if (unmapping)
            {
                if (original.State.IsMappedImplicitly())
                {
                    channels.SyncPointImplicitlyUnmapped.Publish(updatedSyncPoint);
                }
                channels.SyncPointUnMapped.Publish(new SyncPointUnMappedMessage(original, rootFolder, updatedSyncPoint));
            }
            if (original.State != updatedSyncPoint.State)
            {
                channels.SyncPointsMappingsChanged.Publish(new MappingChangedSyncPoints(
                    updatedSyncPoint.State.IsMappedOrImplicitlyMapped() ? new[] { updatedSyncPoint } : new SyncPoint[0],
                    unmapping ? new[] { updatedSyncPoint } : new SyncPoint[0],
                    new SyncPoint[0]));
            }
            channels.SyncPointModified.Publish(new SyncPointModified(original, updatedSyncPoint));
        }

        /// <summary>
        /// Deletes the sync point on the server, then here.
        /// </summary>
        public void DeleteSyncPoint(SyncPoint syncPoint)
        {
            this.serviceLocator.Sync.Session.DeleteSyncPoint(syncPoint.Id);
            RemoveLocally(syncPoint);
        }

        public bool TryGetById(SyncPointId id, out SyncPoint syncPoint)
        {
            return this.syncPoints.TryGetValue(id, out syncPoint);
        }

        public SyncPoint GetById(SyncPointId id)
        {
            SyncPoint syncPoint;
            if (!TryGetById(id, out syncPoint))
            {
                throw new KeyNotFoundException(string.Format("Sync point {0} is not known", id));
            }
            return syncPoint;
        }

        public bool HasSyncPointWithId(SyncPointId id)
        {
            return this.syncPoints.ContainsKey(id);
        }

        /// <summary>
        /// Reads the sync point again from the server, with its root folder's tags, and stores it,
        /// keeping how it is mapped here.
        /// </summary>
        public SyncPoint RefreshSyncPoint(SyncPoint syncPoint)
        {
            var fromServer = this.serviceLocator.Sync.Session.GetSyncPoint(syncPoint.Id, true, true, true);
            var tags = this.serviceLocator.Sync.ExtendedMetadataService.GetFolderTags(syncPoint.Id, fromServer.RootFolderId);
            var refreshed = KeepLocal(new SyncPoint(fromServer, CurrentUserId(), tags), syncPoint);
            Replace(refreshed);
            this.serviceLocator.Sync.FolderTagsReceived.Publish(refreshed);
            return refreshed;
        }

        /// <summary>
        /// The server no longer knows the sync point: it is unmapped here and kept until the next
        /// list from the server drops it.
        /// </summary>
        public void UnmapDueToNotFound(SyncPointId id)
        {
            SyncPoint syncPoint;
            if (TryGetById(id, out syncPoint) && syncPoint.State.IsMappedOrImplicitlyMapped())
            {
                Replace(syncPoint.SetState(SyncPointState.Unmapped, null));
            }
        }

        public void UnmapSyncPoints(int regionalOrchestrationLayerId)
        {
            foreach (var syncPoint in this.Where(sp => sp.Id.RegionalOrchestrationLayerId == regionalOrchestrationLayerId
                                                       && sp.State.IsMappedOrImplicitlyMapped()).ToArray())
            {
                UpdateSyncPoint(syncPoint.SetState(SyncPointState.Unmapped, null));
            }
        }

        /// <summary>
        /// The explicitly mapped sync point whose folder holds syncPath (or is it); the deepest one
        /// when they nest.
        /// </summary>
        public SyncPoint GetSyncPointForPath(SyncPath syncPath)
        {
            return Deepest(this.Where(sp => sp.State.IsMapped()), syncPath);
        }

        /// <summary>
        /// The nearest sync point holding syncPath, counting the sync points mapped implicitly
        /// inside another one.
        /// </summary>
        public SyncPoint GetImmediateSyncPointForPath(SyncPath syncPath)
        {
            return Deepest(this.Where(sp => sp.State.IsMappedOrImplicitlyMapped()), syncPath);
        }

        /// <summary>
        /// Files and folders are sent to the sync point they are nearest to.
        /// </summary>
        public SyncPoint GetSyncPointForPathForUploadAndSubmit(SyncPath syncPath)
        {
            return GetImmediateSyncPointForPath(syncPath);
        }

        public SyncPoint GetSyncPointFromMappedPath(SyncPath syncPath)
        {
            return this.FirstOrDefault(sp => sp.State.IsMappedOrImplicitlyMapped() && sp.SyncPath == syncPath);
        }

        public IEnumerable<SyncPoint> SyncPointsOnExternalDrives
        {
            get
            {
                var checker = this.serviceLocator.ExternalMappedDriveChecker;
                return this.Where(sp => sp.State.IsLocal() && sp.SyncPath != null && checker != null
                                        && checker.CheckDriveType(sp.SyncPath) != DriveTypes.Fixed).ToArray();
            }
        }

        public IEnumerable<SyncPoint> GetExplicitlyMappedDescendentsForSyncPoint(SyncPoint syncPoint)
        {
            return this.Where(sp => sp.State.IsMapped() && sp.SyncPath != null && syncPoint.SyncPath != null
                                    && sp.SyncPath.IsContainedWithin(syncPoint.SyncPath)).ToArray();
        }

        /// <summary>
        /// The sync points below parentSyncPoint, through any number of parents.
        /// </summary>
        public IEnumerable<SyncPoint> GetDescendentsForSyncPoint(SyncPoint parentSyncPoint)
        {
            var all = this.ToArray();
            var descendents = new List<SyncPoint>();
            var parents = new System.Collections.Generic.Queue<SyncPointId>(new[] { parentSyncPoint.Id });
            while (parents.Count > 0)
            {
                var parentId = parents.Dequeue();
                foreach (var child in all.Where(sp => sp.ParentId == parentId))
                {
                    descendents.Add(child);
                    parents.Enqueue(child.Id);
                }
            }
            return descendents;
        }

        /// <summary>
        /// Follows the parents up to the sync point that has none (or whose parent is not known).
        /// </summary>
        public SyncPoint GetRootSyncPoint(SyncPoint syncPoint)
        {
            var root = syncPoint;
            SyncPoint parent;
            while (root.ParentId.HasValue && TryGetById(root.ParentId.Value, out parent) && parent != syncPoint)
            {
                root = parent;
            }
            return root;
        }

        public IEnumerator<SyncPoint> GetEnumerator()
        {
            return this.syncPoints.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private static SyncPoint Deepest(IEnumerable<SyncPoint> candidates, SyncPath syncPath)
        {
            if (syncPath == null)
            {
                return null;
            }
            return candidates
                .Where(sp => sp.SyncPath != null && (sp.SyncPath == syncPath || syncPath.IsContainedWithin(sp.SyncPath)))
                .OrderByDescending(sp => sp.SyncPath.DepthLevel)
                .FirstOrDefault();
        }

        private void AddLocally(SyncPoint syncPoint, long newestEventId = 0)
        {
            Store(syncPoint);
            if (syncPoint.State.IsMappedOrImplicitlyMapped())
            {
                AddRootFolder(syncPoint, newestEventId, true);
            }
            this.serviceLocator.Sync.SyncPointAdded.Publish(syncPoint);
            if (syncPoint.State.IsMapped())
            {
                this.serviceLocator.Sync.SyncPointMapped.Publish(syncPoint);
            }
            else if (syncPoint.State.IsMappedImplicitly())
            {
                this.serviceLocator.Sync.SyncPointImplicitlyMapped.Publish(syncPoint);
            }
        }

        private void RemoveLocally(SyncPoint syncPoint)
        {
            var channels = this.serviceLocator.Sync;
            channels.SyncPointDeleting.Publish(syncPoint);
            channels.SyncPointBeforeDelete.Publish(syncPoint);
            var rootFolder = RootFolder(syncPoint);
            lock (this.changeLock)
            {
                this.syncPoints = this.syncPoints.Remove(syncPoint.Id);
                Save();
            }
            channels.SyncPointDeleted.Publish(new SyncPointDeletedMessage(syncPoint, rootFolder));
            channels.SyncPointsMappingsChanged.Publish(new MappingChangedSyncPoints(new SyncPoint[0], new SyncPoint[0], new[] { syncPoint }));
        }

        private void Store(SyncPoint syncPoint)
        {
            lock (this.changeLock)
            {
                this.syncPoints = this.syncPoints.SetItem(syncPoint.Id, syncPoint);
                Save();
            }
        }

        private void Save()
        {
            var stored = this.syncPoints.Values.Select(sp => sp.ToSerialized()).ToArray();
            this.persistedState.Save(stream => serializer.Serialize(stream, stored));
        }

        /// <summary>
        /// A sync point mapped here gets its root folder in the sync data before anyone hears that
        /// it was mapped.
        /// </summary>
        private void AddRootFolder(SyncPoint syncPoint, long newestEventId, bool isNewSyncPoint)
        {
            var cache = this.serviceLocator.Cache.SyncDataCache;
            if (cache == null || RootFolder(syncPoint) != null)
            {
                return;
            }
            this.serviceLocator.IO.Fiber.LockAndRun(nameof(AddRootFolder), () =>
                cache.ModifySyncData(modifier => cache.HandleSyncPointMapped(modifier, syncPoint, newestEventId, isNewSyncPoint)));
        }

        private TrackedFolder RootFolder(SyncPoint syncPoint)
        {
            TrackedFolder rootFolder = null;
            var cache = this.serviceLocator.Cache.SyncDataCache;
            if (cache != null && syncPoint.SyncPath != null)
            {
                cache.TryGetDirectory(syncPoint, syncPoint.SyncPath, out rootFolder);
            }
            return rootFolder;
        }

        /// <summary>
        /// The server's copy of a known sync point, with what only this computer keeps of it: how
        /// it is mapped here, its last poll, and its resharing settings, which the server's form
        /// does not carry.
        /// </summary>
        private static SyncPoint KeepLocal(SyncPoint fromServer, SyncPoint known)
        {
            return fromServer.SetState(known.State, known.SyncPath).SetLastPollUtc(known.LastPollUtc)
                .SetResharingSettings(known.ResharingPermission, known.NotifyAboutResharing);
        }

        /// <summary>
        /// The sync point in the form the server keeps: where this computer maps it, by name and
        /// type.
        /// </summary>
        private static Rest.SyncPoint ToRest(SyncPoint syncPoint)
        {
            return new Rest.SyncPoint
            {
                Id = syncPoint.Id.Id, RegionalOrchestrationLayerId = syncPoint.Id.RegionalOrchestrationLayerId, ParentId = syncPoint.ParentId?.Id,
                Name = syncPoint.Name, Type = syncPoint.Type, RootFolderId = syncPoint.RootFolderId, StorageEndpointId = syncPoint.StorageEndpointId,
                Path = syncPoint.Path, Mapped = syncPoint.State.IsMapped(), ImplicitlyMapped = syncPoint.State.IsMappedImplicitly(),
            };
        }

        private void PostParticipants(SyncPointId syncPointId, IEnumerable<Participant> participants)
        {
            if (participants != null && participants.Any())
            {
                this.serviceLocator.Sync.Session.PostSyncPointParticipants(syncPointId, participants.ToRest().ToArray());
            }
        }

        private Guid? CurrentUserId()
        {
            // The signed-in user's id is kept in the settings; an empty id means nobody is signed in.
            var userId = this.serviceLocator.Settings.RegistrySettings.UserId;
            return userId == Guid.Empty ? (Guid?)null : userId;
        }

        private bool IsCurrentUser(Guid ownerId)
        {
            return CurrentUserId() == ownerId;
        }
    }
}
