using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Dordalor.Client;
using Dordalor.Client.Serializers;
using Dordalor.Client.Sync;
using Dordalor.Client.Threading;
using Dordalor.Tests.Engine;
using Retlang.Fibers;
using Xunit;
using Serialized = Dordalor.Client.Sync.Serialized;

namespace Dordalor.Tests.Rest
{
    /// <summary>
    /// The session's calls as the engine makes them: Session over the logging WebServicesClient
    /// over the REST client, whose home layer comes from the stored layers file, answered by the
    /// cloud service's stand-in, where this computer is registered as the setup window does it.
    /// </summary>
    [Collection("Registry")]
    public class SessionCallTests : IDisposable
    {
        /// <summary>
        /// The layer id used in every call is the service's own region id, so the home layer in the
        /// layers file and the service agree on which region answers.
        /// </summary>
        private const int HomeLayer = CloudService.CloudService.RegionId;
        private readonly string root = Path.Combine(Path.GetTempPath(), "dordalor-session-" + Guid.NewGuid().ToString("N"));
        private readonly MachineSettings machineSettings;
        private readonly CloudService.CloudService service;
        private readonly Session session = new Session();

        public SessionCallTests()
        {
            // The Team folder must exist before the service is built; the news-feed test writes
            // its files there and expects exactly one sync point.
            Directory.CreateDirectory(Path.Combine(this.root, "cloud", "Team"));
            this.service = new CloudService.CloudService(Path.Combine(this.root, "cloud"));
            this.machineSettings = new MachineSettings(Path.Combine(this.root, "data"));
            var serviceLocator = new ServiceLocator { Paths = new Paths(), Platform = new Platform() };
            var settings = new RegistrySettings();
            serviceLocator.Settings.RegistrySettings = settings;
            serviceLocator.Application = new Dordalor.Client.Application();
            ((Dordalor.Client.Application)serviceLocator.Application).Initialize(serviceLocator);
            var serverUrls = new ServerUrls();
            serverUrls.InitializeUrls(serviceLocator);
            serviceLocator.ServerUrls = serverUrls;
            var executor = new Executor();
            // Each owner gets its own thread fiber, started before it is handed back and named
            // after the owner's type.
            serviceLocator.Threading.CreateNewFiber = owner =>
            {
                var fiber = new ThreadFiber(executor, owner.GetType().Name, true, ThreadPriority.Normal);
                fiber.Start();
                return fiber;
            };

            // The layers as the layer set stores them, the home one the stand-in.
            Directory.CreateDirectory(Path.GetDirectoryName(serviceLocator.Paths.RegionalOrchestrationLayersPath));
            // The layers file has to be on disk before the layer set is initialized and started
            // below, because the home layer and its base URL are read from it.
            using (var stream = System.IO.File.Create(serviceLocator.Paths.RegionalOrchestrationLayersPath))
            {
                new XmlSerializer<Serialized.RegionalOrchestrationLayer[]>().Serialize(stream, new[]
                {
                    new Serialized.RegionalOrchestrationLayer { Id = HomeLayer, Name = "home", ServiceBaseUrl = this.service.BaseUrl, IsHome = true },
                });
            }

            var client = new Dordalor.Client.WebServicesClient(new Dordalor.Client.Sync.WebServicesClient());
            serviceLocator.Sync.WebServicesClient = client;
            serviceLocator.Sync.RegionalOrchestrationLayerSet = new RegionalOrchestrationLayerSet();
            serviceLocator.Sync.Session = this.session;
            // All three are placed on the locator before any is initialized, so each Initialize
            // sees the others through the same locator.
            client.Initialize(serviceLocator);
            ((RegionalOrchestrationLayerSet)serviceLocator.Sync.RegionalOrchestrationLayerSet).Initialize(serviceLocator);
            this.session.Initialize(serviceLocator);
            serviceLocator.Sync.RegionalOrchestrationLayerSet.StartState();

            // This registers the machine: a login token, then a machine posted with it. ReLogin
            // then opens the session with the machine's id and token.
            var token = client.GetTokens(HomeLayer, "ann@example.com", "secret".ConvertStringToSecureString(), null, null).Single();
            var machine = client.PostMachines(token.Id, HomeLayer, new[] { new Dordalor.Client.Rest.Machine { Name = "Ann's PC" } }, null).Single();
            // Machine id and token go into registry settings, hence the Registry collection, whose
            // tests xUnit runs one at a time.
            settings.MachineId = machine.Id;
            settings.MachineToken = machine.Token;
            this.session.ReLogin();
        }

        public void Dispose()
        {
            // The service and the machine settings both work under root, so they are disposed
            // before the directory is deleted.
            this.service.Dispose();
            this.machineSettings.Dispose();
            Directory.Delete(this.root, true);
        }

        [Fact]
        public void ARefusedSessionTokenLogsInAgainAndTheCallIsRetriedWithTheNewToken()
        {
            var firstToken = this.session.TokenId;
            // After expiry the service refuses the current token. The default retry must log in
            // again and repeat the call, so a status arrives and the token id changes.
            this.service.ExpireSessions();

            var status = this.session.GetStatus(HomeLayer);

            Assert.Equal(CloudService.CloudService.StatusInterval, status.Interval);
            Assert.NotEqual(firstToken, this.session.TokenId);

            // Without retry the refusal reaches the caller.
            this.service.ExpireSessions();
            // With autoRetry off, the refusal surfaces as a WebErrorException carrying 401.
            Assert.Equal(HttpStatusCode.Unauthorized, Assert.Throws<WebErrorException>(() => this.session.GetStatus(HomeLayer, autoRetry: false)).StatusCode);
        }

        [Fact]
        public void NoReplyLeavesTheSessionOffline()
        {
            Assert.True(this.session.Connected);
            // Once the service is disposed, nothing answers. A WebException with no Response means
            // no reply at all, as opposed to an error reply, and that is what must turn Connected
            // off.
            this.service.Dispose();

            var unreachable = Assert.Throws<WebException>(() => this.session.GetStatus(HomeLayer, autoRetry: false));

            Assert.Null(unreachable.Response);
            Assert.False(this.session.Connected);
        }

        [Fact]
        public void NewsFeedPagesFollowTheContinuationPathAndFileIdsGoAHundredARequest()
        {
            // With 150 files both limits show: the feed splits into pages of 100 and 50, and the
            // 150 file ids go out as requests of 100 and 50.
            for (var i = 0; i < 150; i++)
            {
                System.IO.File.WriteAllText(Path.Combine(this.root, "cloud", "Team", i + ".txt"), i.ToString());
            }
            var team = new SyncPointId(this.session.GetSyncPoints(HomeLayer, false, false, false, false, new Dordalor.Client.Rest.SyncPointType[0]).SyncPoints.Single().Id, HomeLayer);

            var pages = this.session.GetNewsFeed(team, 0).ToArray();

            Assert.Equal(new[] { 100, 50 }, pages.Select(p => p.Length));
            var files = this.session.GetFiles(team, pages.SelectMany(p => p).Select(e => e.File.FileId)).ToArray();
            Assert.Equal(new[] { 100, 50 }, files.Select(f => f.Length));
        }
    }
}
