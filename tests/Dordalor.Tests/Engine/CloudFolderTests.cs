using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Dordalor.Client;
using Dordalor.Client.Cache;
using Dordalor.Client.Drive;
using Dordalor.Client.Exclude;
using Dordalor.Client.IO;
using Dordalor.Client.MetaData;
using Dordalor.Client.Rest.DAS;
using Dordalor.Client.Scan;
using Dordalor.Client.Sync;
using Dordalor.Client.Threading;
using Retlang.Channels;
using Retlang.Fibers;
using Xunit;
using RestFile = Dordalor.Client.Rest.File;
using RestFolder = Dordalor.Client.Rest.Folder;
using SyncDataCache = Dordalor.Client.Cache.SyncDataCache;

namespace Dordalor.Tests.Engine
{
    /// <summary>
    /// A sync point's folders against the cloud's: the metadata verifier recording the cloud's
    /// listing in the cache, and the submitter deleting in the cloud a folder removed here. The
    /// engine's own cache, data store (SQLite in memory), scanner and sync point set; the session
    /// is a stand-in answering from the folders below. Every fiber runs on the test thread, which
    /// is the IO thread, as the test pumps it.
    /// </summary>
    [Collection("Registry")]
    public class CloudFolderTests : EngineRig
    {
        /// <summary>
        /// Every fiber's work waits here until Pump takes it, so nothing runs unless the test
        /// pumps, and it all runs one action at a time on the test thread.
        /// </summary>
        private readonly BlockingCollection<Action> fiberWork = new BlockingCollection<Action>();
        private readonly CloudService cloud = new CloudService();
        private readonly Scanner scanner = new Scanner();
        private readonly MetaDataVerifier verifier = new MetaDataVerifier();
        /// <summary>
        /// Counts FolderSubmitted events. A plain increment is enough because the event is raised
        /// from pumped work, which runs on the test thread.
        /// </summary>
        private int submitted;

        public CloudFolderTests() : base("cloud")
        {
            var sl = this.serviceLocator;
            var executor = new Executor();
            // Every fiber made, whatever its owner, shares the one queue and executor. Work from
            // different fibers therefore runs in the order it was posted.
            sl.Threading.CreateNewFiber = owner =>
            {
                var fiber = new BaseFiber(new Pumped(this.fiberWork), executor);
                fiber.Start();
                return fiber;
            };
            // Made through the override above, so the metadata fiber's work also waits for Pump.
            sl.MetaData.MetaDataFiber = sl.Threading.CreateNewFiber(sl.MetaData);
            IoOnTestThread();
            sl.IO.FileSystem = new Dordalor.Client.IO.FileSystem();
            sl.Scan.ScanStrategy = new ScanStrategy();
            // Every ISession call lands in CloudService.Invoke.
            sl.Sync.Session = (ISession)this.cloud.GetTransparentProxy();
            var submitter = new Submitter();
            sl.Sync.Submitter = submitter;
            sl.MetaData.MetaDataVerifier = this.verifier;
            var streaming = new MetaDataStreamingController();
            sl.MetaData.MetaDataStreamingController = streaming;
            var controller = new MetaDataVerifierController();
            sl.MetaData.MetaDataVerifierController = controller;

            UseSyncPointsAndExclusions();
            ((ScanStrategy)sl.Scan.ScanStrategy).Initialize(sl);
            this.scanner.Initialize(sl);
            submitter.Initialize(sl);
            this.verifier.Initialize(sl);
            streaming.Initialize(sl);
            controller.Initialize(sl);
            StartSyncPointsAndExclusions();
            // The handler runs on the publishing thread, which is the pumping test thread.
            sl.Sync.FolderSubmitted.SubscribeOnProducerThreads(_ => this.submitted++);

            this.syncPoint = TeamSyncPoint();
            // Folder 120 is the one the tests list as the sync point's root. Listing an id with no
            // entry in these dictionaries throws KeyNotFoundException from Invoke, so each test
            // starts the root out empty.
            this.cloud.Folders[120] = new RestFolder[0];
            this.cloud.Files[120] = new RestFile[0];
        }

        /// <summary>
        /// With known, the sync point is first set back to Unmapped, so the update after it maps a
        /// sync point the cache already holds. Without known, there is only the one update.
        /// </summary>
        private void Map(bool known)
        {
            if (known)
            {
                // Known here but not mapped: mapping it now recovers its metadata from the cloud.
                ((SyncPointSet)this.serviceLocator.Sync.SyncPointSet).UpdateSyncPoint(this.syncPoint.SetState(SyncPointState.Unmapped, null));
            }
            ((SyncPointSet)this.serviceLocator.Sync.SyncPointSet).UpdateSyncPoint(this.syncPoint);
        }

        /// <summary>Runs what the fibers were given until the condition holds.</summary>
        private void Pump(Func<bool> until)
        {
            // The condition is checked before each action, so if it already holds, nothing runs.
            // Work queued by an action is run by this same loop.
            while (!until())
            {
                Action action;
                // If the queue stays empty for 5 s while the condition is false, the test fails
                // instead of hanging.
                Assert.True(this.fiberWork.TryTake(out action, 5000), "nothing more ran");
                action();
            }
        }

        private TrackedFile TrackedFile(string relative)
        {
            TrackedFile trackedFile;
            // Null when the cache has no record at that path; tests assert this after a deletion.
            return this.serviceLocator.Cache.SyncDataCache.TryGetFile(this.syncPoint, At(relative), out trackedFile) ? trackedFile : null;
        }

        private TrackedFolder TrackedFolder(string relative)
        {
            TrackedFolder trackedFolder;
            return this.serviceLocator.Cache.SyncDataCache.TryGetDirectory(this.syncPoint, At(relative), out trackedFolder) ? trackedFolder : null;
        }

        private static RestFile CloudFile(long id, string name, long version)
        {
            // The hash is 63 'a's followed by the version, so a new version gives a new hash. For
            // example, version 7 gives 64 characters ending in "a7". The times are fixed, so only
            // the version and hash differ between listings.
            return new RestFile { FileId = id, Filename = name, LatestVersionId = version, Length = 3, Hash = new string('a', 63) + version,
                LastWriteTimeUtc = "2024-05-06T07:08:09.0000000Z", CreationTimeUtc = "2024-05-06T07:08:09.0000000Z" };
        }

        [Fact]
        public void MappingAKnownSyncPointAgainRecordsWhatTheCloudHoldsAndLaterWhatChangedThere()
        {
            this.cloud.Folders[120] = new[] { new RestFolder { FolderId = 121, Name = "docs" } };
            this.cloud.Files[120] = new[] { CloudFile(501, "a.txt", 7) };
            this.cloud.Folders[121] = new RestFolder[0];
            this.cloud.Files[121] = new[] { CloudFile(502, "b.txt", 8) };

            Map(known: true);
            // Right after mapping and before any pumping, the root holds the pending recovery
            // reason.
            Assert.Equal(MetaDataRecoveryReason.MapSyncPoint, TrackedFolder("").MetaDataRecoveryReason);
            // The nested listing of docs comes after the root's, so the wait also requires b.txt.
            Pump(() => TrackedFolder("").MetaDataRecoveryReason == null && TrackedFile("docs/b.txt") != null);

            Assert.Equal(SyncDirState.AddedInCloud, TrackedFolder("docs").SyncDirState);
            Assert.Equal(121, TrackedFolder("docs").CloudFolderId);
            Assert.Equal(SyncState.AddedInCloud, TrackedFile("a.txt").SyncState);
            Assert.Equal(7, TrackedFile("a.txt").CloudVersionId);
            Assert.True(TrackedFile("docs/b.txt").ShouldDownload);
            Assert.Null(TrackedFile("docs/b.txt").CantChangeReason);

            // In the cloud a.txt goes and b.txt gets a new version; the next recovery records both.
            this.cloud.Files[120] = new RestFile[0];
            // Same file id 502 with version 9: a change, not a new file.
            this.cloud.Files[121] = new[] { CloudFile(502, "b.txt", 9) };
            // Recover is given the cache's modifier m, so it runs inside ModifySyncData.
            this.serviceLocator.Cache.SyncDataCache.ModifySyncData(m =>
                this.serviceLocator.MetaData.MetaDataVerifierController.Recover(MetaDataRecoveryReason.MetadataError, TrackedFolder(""), m));
            Pump(() => TrackedFolder("").MetaDataRecoveryReason == null);

            // A file missing from the listing keeps its record, marked inactive.
            Assert.Equal(ActiveState.False, TrackedFile("a.txt").Active);
            Assert.Equal(9, TrackedFile("docs/b.txt").CloudVersionId);
            // docs is still listed, so it stays active.
            Assert.True(TrackedFolder("docs").IsActive);

            // Restored in the cloud, a.txt is active again.
            this.cloud.Files[120] = new[] { CloudFile(501, "a.txt", 7) };
            this.serviceLocator.Cache.SyncDataCache.ModifySyncData(m =>
                this.serviceLocator.MetaData.MetaDataVerifierController.Recover(MetaDataRecoveryReason.FolderRestored, TrackedFolder(""), m));
            Pump(() => TrackedFolder("").MetaDataRecoveryReason == null);
            Assert.True(TrackedFile("a.txt").IsActive);
        }

        [Fact]
        public void TheSyncPointsDlpPolicyHoldsBackWhatTheScanFoundOrHasNotClassifiedYet()
        {
            this.syncPoint.DlpSettings.Enabled = true;
            // Both files found sensitive and files not yet classified are disallowed.
            this.syncPoint.DlpSettings.AccessViaFolder = new PolicyRestriction { Restricted = PolicyReaction.Disallow, Unclassified = PolicyReaction.Disallow };
            Func<long, string, DasScanResultType, RestFile> scanned = (id, name, result) =>
            {
                var file = CloudFile(id, name, 1);
                file.DasScanResults = new[] { new SyncScanResult { DasTypeId = DasType.DLP, DasScanResultType = result } };
                return file;
            };
            this.cloud.Files[120] = new[] { scanned(501, "secret.txt", DasScanResultType.Sensitive), scanned(502, "new.txt", DasScanResultType.Unclassified),
                scanned(503, "plain.txt", DasScanResultType.Insensitive) };

            Map(known: true);
            Pump(() => TrackedFolder("").MetaDataRecoveryReason == null);

            Assert.Equal(CantChangeReason.DLPProhibited, TrackedFile("secret.txt").CantChangeReason);
            Assert.Equal(CantChangeReason.InDLPScanQueue, TrackedFile("new.txt").CantChangeReason);
            Assert.Null(TrackedFile("plain.txt").CantChangeReason);

            // Once classified as not sensitive, new.txt is no longer held.
            this.cloud.Files[120][1] = scanned(502, "new.txt", DasScanResultType.Insensitive);
            // The array element was replaced in place above, so this listing returns the new scan
            // result.
            this.serviceLocator.Cache.SyncDataCache.ModifySyncData(m =>
                this.serviceLocator.MetaData.MetaDataVerifierController.Recover(MetaDataRecoveryReason.MetadataError, TrackedFolder(""), m));
            Pump(() => TrackedFolder("").MetaDataRecoveryReason == null);
            Assert.Null(TrackedFile("new.txt").CantChangeReason);
        }

        [Fact]
        public void AFolderTheServiceCannotListKeepsItsReasonAndAReaderSeesAConnectionError()
        {
            // Every call is still recorded in Calls, and each then fails with a WebException.
            this.cloud.Unreachable = true;

            Map(known: true);
            // The reason is never cleared here, so the wait is for the root listing attempt and
            // for background recovery to end.
            Pump(() => this.cloud.Calls.Contains("GetFolder_Folders 120") && !this.serviceLocator.MetaData.MetaDataVerifierController.IsBackgroundRecoveryInProgress);

            // A failed listing leaves the recovery reason in place.
            Assert.Equal(MetaDataRecoveryReason.MapSyncPoint, TrackedFolder("").MetaDataRecoveryReason);
            // ToArray runs the verification's iteration, which is where the exception is expected.
            Assert.Throws<ConnectionErrorOnMetaDataRecoveryException>(() => this.verifier.RunForegroundIterativeFolderVerification(TrackedFolder("")).ToArray());
        }

        [Fact]
        public void AFolderRemovedHereIsDeletedInTheCloudWithItsContents()
        {
            // Mapped without a metadata recovery, so no listing calls reach the session.
            Map(known: false);
            var docs = At("docs").CalculateOriginalPath();
            Directory.CreateDirectory(docs);
            System.IO.File.WriteAllText(Path.Combine(docs, "b.txt"), "hi");
            // The first scan records docs and b.txt as found on disk.
            this.scanner.Scan(new[] { this.syncPoint });
            // Say the cloud has docs and b.txt.
            this.serviceLocator.Cache.SyncDataCache.ModifySyncData(m =>
            {
                // Cloud ids give the deletion a target; 121 is what the DeleteFolders call names.
                m.UpdateRecord(TrackedFolder("docs").Set(syncDirState: SyncDirState.Synchronized, cloudFolderId: 121));
                m.UpdateRecord(TrackedFile("docs/b.txt").Set(syncState: SyncState.Synchronized, cloudFileId: 502));
            });

            Directory.Delete(docs, true);
            // The second scan finds docs and b.txt gone.
            this.scanner.Scan(new[] { this.syncPoint });
            Pump(() => this.submitted == 1);

            // Exactly one call: the folder is deleted with status Removed, and b.txt has no call
            // of its own.
            Assert.Equal(new[] { "DeleteFolders 121 Removed" }, this.cloud.Calls);
            // After the service accepts the deletion, both records leave the cache.
            Assert.Null(TrackedFolder("docs"));
            Assert.Null(TrackedFile("docs/b.txt"));
        }

        [Fact]
        public void AFolderDeletionTheServiceRefusesKeepsTheFolderRemoved()
        {
            Map(known: false);
            // Only a cache record: nothing is on disk, so the scan finds the folder missing.
            this.serviceLocator.Cache.SyncDataCache.ModifySyncData(m =>
                m.CreateFolderRecord(this.syncPoint, At("docs"), 121, ActiveState.True, SyncDirState.Synchronized, null, null, DateTime.UtcNow));
            this.cloud.Unreachable = true;

            this.scanner.Scan(new[] { this.syncPoint });
            // Calls are recorded before the Unreachable check, so the failed deletion still
            // counts.
            Pump(() => this.cloud.Calls.Count == 1);

            Assert.Equal("DeleteFolders 121 Removed", this.cloud.Calls[0]);
            // The refused deletion leaves the record in place, still Removed.
            Assert.Equal(SyncDirState.Removed, TrackedFolder("docs").SyncDirState);
        }

        [Fact]
        public void ALockTheCloudListsIsSetOnTheFileAndClearedOnceItIsGone()
        {
            var announced = new List<string>();
            // Events are recorded in the order raised, which is checked at the end.
            this.serviceLocator.Sync.FileLocked.SubscribeOnProducerThreads(f => announced.Add("locked " + f.Lock.OwnerUserId));
            this.serviceLocator.Sync.FileUnlocked.SubscribeOnProducerThreads(m => announced.Add("unlocked " + m.RemovedFileLock.OwnerUserId));
            this.cloud.Files[120] = new[] { CloudFile(501, "a.txt", 7) };
            Map(known: true);
            Pump(() => TrackedFolder("").MetaDataRecoveryReason == null);
            Action recover = () =>
            {
                this.serviceLocator.Cache.SyncDataCache.ModifySyncData(m =>
                    this.serviceLocator.MetaData.MetaDataVerifierController.Recover(MetaDataRecoveryReason.MetadataError, TrackedFolder(""), m));
                Pump(() => TrackedFolder("").MetaDataRecoveryReason == null);
            };

            var owner = Guid.NewGuid();
            // The lock is set on the listed file in place, so the next listing carries it.
            this.cloud.Files[120][0].Lock = new Dordalor.Client.Rest.FileLock
            {
                StartDateUtc = new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc), ExpiresAtUtc = new DateTime(2026, 1, 2, 4, 4, 5, DateTimeKind.Utc),
                OwnerUser = new Dordalor.Client.Rest.User { Id = owner }, OwnerDevice = new Dordalor.Client.Rest.Machine { Id = Guid.NewGuid() },
            };
            recover();
            Assert.Equal(owner, TrackedFile("a.txt").Lock.OwnerUserId);

            this.cloud.Files[120][0].Lock = null;
            recover();
            Assert.Null(TrackedFile("a.txt").Lock);
            // Across both recoveries, each change is announced once and in order.
            Assert.Equal(new[] { "locked " + owner, "unlocked " + owner }, announced.ToArray());
        }

        /// <summary>
        /// A thread adapter that only queues; Pump runs what it is given.
        /// </summary>
        private sealed class Pumped : IThreadAdapter
        {
            private readonly BlockingCollection<Action> work;

            public Pumped(BlockingCollection<Action> work)
            {
                this.work = work;
            }

            public void Invoke(Action action) => this.work.Add(action);
        }

        /// <summary>The cloud's folders and files by folder id, as the session lists them.</summary>
        private sealed class CloudService : RealProxy
        {
            public CloudService() : base(typeof(ISession))
            {
            }

            public Dictionary<long, RestFolder[]> Folders { get; } = new Dictionary<long, RestFolder[]>();

            public Dictionary<long, RestFile[]> Files { get; } = new Dictionary<long, RestFile[]>();

            public List<string> Calls { get; } = new List<string>();

            public bool Unreachable { get; set; }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                if (call.MethodName == nameof(ISession.TryGetCompanyPolicy))
                {
                    // Returns false and null for its single out argument. This is not recorded in
                    // Calls.
                    return new ReturnMessage(false, new object[] { null }, 1, call.LogicalCallContext, call);
                }
                // Answers with the call's third argument unchanged. This is not recorded in Calls.
                if (call.MethodName == nameof(ISession.PutSyncPoint))
                {
                    // Mapping the sync point here is told to the service, which takes it.
                    return new ReturnMessage(call.Args[2], null, 0, call.LogicalCallContext, call);
                }
                // Each Calls entry is the method name and its second argument. For DeleteFolders
                // it is each folder as "id status", joined by commas, for example "DeleteFolders
                // 121 Removed".
                var detail = call.MethodName == nameof(ISession.DeleteFolders)
                    ? string.Join(",", ((RestFolder[])call.Args[1]).Select(f => f.FolderId + " " + f.Status))
                    : call.Args[1].ToString();
                this.Calls.Add(call.MethodName + " " + detail);
                if (this.Unreachable)
                {
                    // The exception reaches the caller as if the call itself had thrown it.
                    return new ReturnMessage(new WebException("unreachable"), call);
                }
                switch (call.MethodName)
                {
                    case nameof(ISession.GetFolder_Folders):
                        // The listing is returned wrapped in a one-element outer array.
                        return new ReturnMessage(new[] { this.Folders[(long)call.Args[1]] }, null, 0, call.LogicalCallContext, call);
                    case nameof(ISession.GetFolder_Files):
                        return new ReturnMessage(new[] { this.Files[(long)call.Args[1]] }, null, 0, call.LogicalCallContext, call);
                    case nameof(ISession.DeleteFolders):
                        return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
                    default:
                        // Any other session call fails, so a test that makes an unexpected call
                        // fails.
                        return new ReturnMessage(new NotSupportedException(call.MethodName), call);
                }
            }
        }
    }
}
