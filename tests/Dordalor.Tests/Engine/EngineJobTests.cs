using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Dordalor.Client;
using Dordalor.Client.Drive;
using Dordalor.Client.Drive.Interop;
using Dordalor.Client.InUseNotifications;
using Dordalor.Client.Rest;
using Dordalor.Client.Serializers;
using Dordalor.Client.Service;
using Dordalor.Client.UI.WPF.UserSettings;
using Dordalor.Tests.Rest;
using Microsoft.Win32;
using Retlang.Channels;
using Xunit;
using Xunit.Abstractions;
using Serialized = Dordalor.Client.Sync.Serialized;

namespace Dordalor.Tests.Engine
{
    /// <summary>
    /// The sync point list, resharing settings, remote wipes, the Office controller and the drive's opens on a
    /// computer registered before, its engine started as the program starts it (Module, 003's
    /// StartupSequence) with its files under the test's folder and its home layer answered on
    /// this machine's loopback, where the service has one sync point (12, "Team", mapped here at
    /// the test's folder) and tells what the tests set: a wipe request, a folder made in the
    /// cloud, refused credentials. (The stand-in service has no wipe requests.)
    /// </summary>
    [Collection("Registry")]
    public class EngineJobTests : IDisposable
    {
        private const int HomeLayer = 2;
        private readonly string root = Path.Combine(Path.GetTempPath(), "dordalor-jobs-" + Guid.NewGuid().ToString("N"));
        private readonly MachineSettings machineSettings;
        private readonly Guid machineId = Guid.NewGuid();
        private readonly ITestOutputHelper output;
        private readonly ConcurrentQueue<string> requests = new ConcurrentQueue<string>();
        private LoopbackService service;
        private ServiceLocator serviceLocator;
        private StartupSequence startupSequence;

        // What the service tells: a wipe of the sync point, a folder docs made in the cloud (in the
        // news feed), refused credentials.
        private volatile bool wipeRequested;
        private volatile bool docsMade;
        private volatile bool machineRefused;

        public EngineJobTests(ITestOutputHelper output)
        {
            this.output = output;
            Directory.CreateDirectory(Team);
            this.machineSettings = new MachineSettings(Path.Combine(this.root, "data"));
            Registry.SetValue(RegistrySettings.BASE_REGISTRY_USER_PATH, RegistrySettings.SERVICE_SUBDOMAIN_NAME, "service");
            Registry.SetValue(RegistrySettings.BASE_REGISTRY_USER_PATH, RegistrySettings.ROOT_SYNC_POINT_FOLDER_NAME, this.root);
            // The signed-in user owns the sync point.
            Registry.SetValue(RegistrySettings.BASE_REGISTRY_USER_PATH, RegistrySettings.USER_ID_REGISTRY_NAME, Owner.ToString());
        }

        private static readonly Guid Owner = Guid.NewGuid();

        private string Team => Path.Combine(this.root, "Team");

        public void Dispose()
        {
            this.serviceLocator?.StopLogger();
            this.service?.Dispose();
            foreach (var request in this.requests)
            {
                this.output.WriteLine(request);
            }
            this.machineSettings.Dispose();
            try
            {
                Directory.Delete(this.root, true);
            }
            catch (IOException)
            {
            }
        }

        private Dordalor.Client.Rest.SyncPoint CloudSyncPoint()
        {
            return new Dordalor.Client.Rest.SyncPoint
            {
                Id = 12, RegionalOrchestrationLayerId = HomeLayer, Name = "Team", Type = SyncPointType.Custom, RootFolderId = 120,
                StorageEndpointId = new Guid("00000000-0000-0000-0000-000000000005"), OwnerId = Owner,
                RemoteWipe = this.wipeRequested,
            };
        }

        private LoopbackService.Reply Answer(HttpListenerRequest request)
        {
            var path = request.Url.AbsolutePath;
            string body = null;
            if (request.HasEntityBody)
            {
                using (var reader = new StreamReader(request.InputStream))
                {
                    body = reader.ReadToEnd();
                }
            }
            this.requests.Enqueue(request.HttpMethod + " " + request.Url.PathAndQuery + (body == null ? "" : " " + body));
            if (path.StartsWith("/tokens/machine/"))
            {
                return this.machineRefused
                    ? new LoopbackService.Reply { Status = 401, Description = Dordalor.Client.Sync.ResponseTextConstants.InvalidMachineCredentials }
                    : new LoopbackService.Reply { Body = LoopbackService.Xml(new[] { new Token { Id = "t1", Duration = 3600 } }, "ArrayOfToken") };
            }
            switch (request.HttpMethod + " " + path)
            {
                case "GET /policy":
                    return new LoopbackService.Reply { Body = LoopbackService.Xml(new Dordalor.Client.Rest.Policy()) };
                case "GET /status":
                    return new LoopbackService.Reply { Body = LoopbackService.Xml(new Status { Interval = 1, Syncpoint = true, MappedSyncpointStatus = "12:1" }) };
                case "GET /syncpoints":
                    var list = new LoopbackService.Reply { Body = LoopbackService.Xml(new[] { CloudSyncPoint() }, "ArrayOfSyncPoint") };
                    list.Headers[Constants.X_DORDALOR_CONTINUATION_URL] = "metadata-token";
                    return list;
                case "GET /meta/v1/files/syncpoints/tags":
                    return request.Headers["X-SessionToken"] == "metadata-token"
                        ? new LoopbackService.Reply { Body = "[{\"syncpoint_id\":12,\"tags\":[{\"name\":\"Finance\",\"type\":0}]}]" }
                        : new LoopbackService.Reply { Status = 401 };
                case "PUT /syncpoints/12":
                    var put = Deserialize(body, r => new Dordalor.Client.Rest.SyncPoint(r));
                    this.wipeRequested &= put.Mapped;
                    return new LoopbackService.Reply { Body = LoopbackService.Xml(CloudSyncPoint()) };
                case "GET /syncpoints/12/newsfeed":
                    var docs = new Event { Id = 1, Type = EventType.DirCreated.ToString(), SyncPointId = 12, Folder = new Folder { FolderId = 130, VirtualPath = @"\docs\" } };
                    return new LoopbackService.Reply { Body = LoopbackService.Xml(this.docsMade && request.QueryString["since"] == "0" ? new[] { docs } : new Event[0], "ArrayOfEvent") };
                case "GET /syncpoints/12/folders/120/folders":
                case "GET /syncpoints/12/folders/130/folders":
                    return new LoopbackService.Reply { Body = LoopbackService.Xml(new Folder[0], "ArrayOfFolder") };
                case "GET /syncpoints/12/folders/120/files":
                case "GET /syncpoints/12/folders/130/files":
                    return new LoopbackService.Reply { Body = LoopbackService.Xml(new Dordalor.Client.Rest.File[0], "ArrayOfFile") };
                case "POST /remotewipe/endpoints":
                    return new LoopbackService.Reply();
            }
            if (path == "/remotewipe/endpoints/" + this.machineId)
            {
                return new LoopbackService.Reply { Body = LoopbackService.Xml(new RemoteWipeEndpointConfirmation { Confirmed = true, MachineId = this.machineId }) };
            }
            return new LoopbackService.Reply { Status = 404, Description = "Not Found" };
        }

        private static T Deserialize<T>(string body, Func<System.Xml.XmlReader, T> read) where T : class
        {
            return new XmlRestEntitySerializer().Deserialize(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(body)), read);
        }

        /// <summary>
        /// Starts the engine of a computer registered before, whose sync point 12 is mapped at
        /// the test's folder.
        /// </summary>
        private void Start()
        {
            this.service = new LoopbackService(Answer);
            var paths = new Paths();
            Directory.CreateDirectory(paths.UserStoragePath);
            using (var stream = System.IO.File.Create(paths.RegionalOrchestrationLayersPath))
            {
                new XmlSerializer<Serialized.RegionalOrchestrationLayer[]>().Serialize(stream, new[]
                {
                    new Serialized.RegionalOrchestrationLayer { Id = HomeLayer, Name = "home", ServiceBaseUrl = this.service.BaseUrl, IsHome = true, ExtendedMetadataUrl = this.service.BaseUrl + "meta" },
                });
            }
            using (var stream = System.IO.File.Create(paths.SyncPointsPath))
            {
                var stored = new Dordalor.Client.Sync.SyncPoint(CloudSyncPoint()).SetState(Dordalor.Client.Sync.SyncPointState.MappedLocally, new Dordalor.Client.Cache.SyncPath(Team));
                new XmlSerializer<Serialized.SyncPoint[]>().Serialize(stream, new[] { stored.ToSerialized() });
            }

            var serviceLocator = this.serviceLocator = new ServiceLocator();
            serviceLocator.Settings.UserSettings = new UserXmlSettings();
            new Module().Load(serviceLocator);
            serviceLocator.Settings.RegistrySettings.MachineId = this.machineId;
            serviceLocator.Settings.RegistrySettings.MachineToken = "machine-secret".ConvertStringToSecureString();
            this.startupSequence = new Dordalor.Client.App.StartupSequence(serviceLocator);
            this.startupSequence.StartInternalService();
        }

        private Dordalor.Client.Sync.SyncPoint SyncPoint => this.serviceLocator.Sync.SyncPointSet.GetById(new Dordalor.Client.Sync.SyncPointId(12, HomeLayer));

        private int Count(string request) => this.requests.Count(r => r.StartsWith(request));

        private static void WaitFor(Func<bool> condition, string what)
        {
            var until = DateTime.UtcNow.AddSeconds(20);
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < until, "timed out waiting for " + what);
                Thread.Sleep(50);
            }
        }

        [Fact]
        public void TheSyncPointListSetsTheMappedFoldersUpAndStartsTheirNewsFeed()
        {
            this.docsMade = true;

            Start();

            Dordalor.Client.Cache.TrackedFolder docs = null;
            WaitFor(() => this.serviceLocator.Cache.SyncDataCache.TryGetDirectory(SyncPoint, SyncPoint.SyncPath.Append("docs"), out docs)
                          && docs.SyncDirState == Dordalor.Client.Cache.SyncDirState.Synchronized, "the folder docs made here");
            Assert.Equal(130L, docs.CloudFolderId);
            Assert.True(Directory.Exists(Path.Combine(Team, "docs")));
            Assert.Equal(1, Count("GET /syncpoints/12/newsfeed?include=hash&since=0"));
            var types = string.Join(",", Enum.GetValues(typeof(SyncPointType)).Cast<byte>());
            Assert.Contains(this.requests, r => r.StartsWith("GET /syncpoints?") && r.EndsWith("&types=" + types));
        }

        [Fact]
        public void TheSyncPointsTagsAskedWithTheListsMetadataTokenAreKeptOnItAndTold()
        {
            Start();
            var told = new ConcurrentQueue<Dordalor.Client.Sync.SyncPoint>();
            this.serviceLocator.Sync.FolderTagsReceived.SubscribeOnProducerThreads(told.Enqueue);

            WaitFor(() => !told.IsEmpty, "the tags");
            Assert.Equal(new[] { "Finance" }, told.First().Tags.Select(t => t.Name));
            Assert.Equal(Dordalor.Client.Sync.SyncPointState.MappedLocally, told.First().State);
            Assert.Equal(new[] { "Finance" }, SyncPoint.Tags.Select(t => t.Name));
        }

        [Fact]
        public void ASyncPointMappedOffTheFixedDrivesIsToldToTheWindowOnceTheSyncPointsAreReady()
        {
            Start();
            var told = new ConcurrentQueue<System.Collections.Generic.IEnumerable<Dordalor.Client.Sync.SyncPoint>>();
            this.startupSequence.Events.SyncPointsOnExternalDrive.SubscribeOnProducerThreads(told.Enqueue);
            // As 003's App does once its windows listen.
            this.startupSequence.Events.FinishSubscribe();

            // The drive check takes a path starting with '/' for a network share.
            WaitFor(() => !told.IsEmpty, "the sync points on external drives");
            Assert.Equal(Team, told.Single().Single().Path);
        }

        [Fact]
        public void TheResharingSettingsSetHereStayAfterTheNextList()
        {
            Start();
            WaitFor(() => Count("GET /syncpoints?") > 0, "the sync point list");

            this.serviceLocator.Sync.ShareStrategy.UpdateSyncPointResharingSettings(SyncPoint, SyncPointResharingPermission.AllowAll, true);

            // The service's form of a sync point has no place for them.
            var lists = Count("GET /syncpoints?");
            WaitFor(() => Count("GET /syncpoints?") > lists + 1, "the next lists");
            Assert.Equal(SyncPointResharingPermission.AllowAll, SyncPoint.ResharingPermission);
            Assert.True(SyncPoint.NotifyAboutResharing);
        }

        [Fact]
        public void ASyncPointTheServiceAsksToWipeIsEmptiedHereAndUnmappedOnTheServer()
        {
            this.wipeRequested = true;
            System.IO.File.WriteAllText(Path.Combine(Team, "secret.txt"), "secret");
            Directory.CreateDirectory(Path.Combine(Team, "inner"));

            Start();

            WaitFor(() => !this.wipeRequested && SyncPoint.State == Dordalor.Client.Sync.SyncPointState.Unmapped, "the wipe's acknowledgement");
            Assert.Empty(Directory.GetFileSystemEntries(Team));
        }

        [Fact]
        public void AComputerWhoseWipeTheServiceConfirmsIsWipedAndAcknowledges()
        {
            this.machineRefused = true;
            System.IO.File.WriteAllText(Path.Combine(Team, "secret.txt"), "secret");

            Start();

            WaitFor(() => Count("POST /remotewipe/endpoints") > 0, "the acknowledgement");
            Assert.Empty(Directory.GetFileSystemEntries(Team));
            Assert.Contains(this.requests, r => r.StartsWith("POST /remotewipe/endpoints") && r.Contains("<Confirmed>true</Confirmed>") && r.Contains(this.machineId.ToString()));
        }

        [Fact]
        public void ClosingOrSwitchingAnOfficeFileAsksTheOfficeApplicationTheTrackerFollows()
        {
            Start();
            var controller = this.serviceLocator.InUseNotifications.FileVersionController;
            var document = new FileInUse(new Dordalor.Client.Cache.SyncPath(Path.Combine(Team, "a.docx")), OfficeAppType.MicrosoftWord, FileInUseStatus.Opened,
                true, this.machineId, Guid.Empty, DateTime.UtcNow, 1);
            var switched = false;
            this.serviceLocator.InUseNotifications.LocalMachineSwitchedFileVersion.SubscribeOnProducerThreads(_ => switched = true);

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
            Start();
            // The drive's file system as Module's drive handler makes it.
            var fileSystem = new Dordalor.Client.Drive.FileSystem(this.serviceLocator, 'X', "Dordalor");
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
