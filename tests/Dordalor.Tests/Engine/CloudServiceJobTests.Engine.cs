using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Dordalor.Client.Drive;
using Dordalor.Client.Drive.Interop;
using Dordalor.Client.InUseNotifications;
using Retlang.Channels;
using Xunit;

namespace Dordalor.Tests.Engine
{
    /// <summary>
    /// A sync point's tags from the extended metadata service, changes past the events the
    /// service keeps, the Office controller and the drive's opens, on the engine started as the
    /// program starts it against the cloud service's stand-in.
    /// </summary>
    public partial class CloudServiceJobTests
    {
        [Fact]
        public void TheSyncPointsTagsAskedWithTheListsMetadataTokenAreKeptOnItAndTold()
        {
            service.SetTags(service.Store.State.SyncPoints.Single(sp => sp.Name == "Team").Id, "Finance");
            var told = new ConcurrentQueue<Dordalor.Client.Sync.SyncPoint>();
            serviceLocator.Sync.FolderTagsReceived.SubscribeOnProducerThreads(told.Enqueue);

            Register();

            WaitFor(() => !told.IsEmpty, "the tags");
            Assert.Equal(new[] { "Finance" }, told.Single().Tags.Select(t => t.Name));
            Assert.Equal(new[] { "Finance" }, serviceLocator.Sync.SyncPointSet.Single(sp => sp.Name == "Team").Tags.Select(t => t.Name));
        }

        [Fact]
        public void ChangesPastTheEventsTheServiceKeepsArriveThroughARecoveryAndTheFeedGoesOnFromItsNewestEvent()
        {
            var local = MapTeam();
            service.Store.EventsKept = 5;
            var team = serviceLocator.Sync.SyncPointSet.Single(sp => sp.Name == "Team");

            // A folder of ten files put in at once: the service keeps only the last five of its events.
            Directory.CreateDirectory(Path.Combine(root, "Batch"));
            for (var i = 0; i < 10; i++)
            {
                File.WriteAllText(Path.Combine(root, "Batch", i + ".txt"), "file " + i);
            }
            Directory.Move(Path.Combine(root, "Batch"), Cloud("Batch"));

            WaitFor(() => Enumerable.Range(0, 10).All(i => File.Exists(Path.Combine(local, "Batch", i + ".txt"))), "the recovered files");
            WaitFor(() => serviceLocator.Cache.SyncDataCache.TryGetNewestEventId(team.Id, out var newest) && newest == service.Store.State.Events.Last().Id, "the newest event");
        }

        [Fact]
        public void ClosingOrSwitchingAnOfficeFileAsksTheOfficeApplicationTheTrackerFollows()
        {
            var controller = serviceLocator.InUseNotifications.FileVersionController;
            var document = new FileInUse(new Dordalor.Client.Cache.SyncPath(Path.Combine(root, "Team", "a.docx")), OfficeAppType.MicrosoftWord, FileInUseStatus.Opened,
                true, Guid.NewGuid(), Guid.Empty, DateTime.UtcNow, 1);
            var switched = false;
            serviceLocator.InUseNotifications.LocalMachineSwitchedFileVersion.SubscribeOnProducerThreads(_ => switched = true);

            // Office's stand-in runs no application, so the tracker follows none that holds the
            // document: it is neither closed nor switched to its latest version.
            Assert.IsType<OverFileVersionController>(controller);
            Assert.False(controller.CloseFile(document, false));
            Assert.False(controller.SwitchToLatestVersion(document, true));
            Assert.False(switched);
        }

        [Fact]
        public void ADriveOpenBelowTheRootIsAnsweredAndOneFromAProcessNoLongerRunningIsANetworkError()
        {
            // The drive's file system as Module's drive handler makes it.
            var fileSystem = new Dordalor.Client.Drive.FileSystem(serviceLocator, 'X', "Dordalor");
            Func<int, OpenFileResult> open = processId => fileSystem.CheckAccessAndGetFileSystemItem(new RequestInfo(processId), @"\Team\a.txt",
                ACCESS_MASK.FILE_READ_DATA, CreateDisposition.OPEN, CreateOptions.NON_DIRECTORY_FILE).Result.Status;

            // The driver's paths ("X:\Team\a.txt") are Windows paths, which no sync point here
            // holds under Mono: the open is answered as not found.
            Assert.Equal(OpenFileResult.ObjectPathNotFound, open(Process.GetCurrentProcess().Id));
            Assert.Equal((OpenFileResult)NTSTATUS.UnexpectedNetworkError, open(int.MaxValue));
        }

        private sealed class RequestInfo : IFileSystemRequestInfo
        {
            public RequestInfo(int processId) => ProcessId = processId;

            public FileObj FileObj => FileObj.NULL;

            public int ProcessId { get; }
        }
    }
}
