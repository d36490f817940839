using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Dordalor.Client;
using Dordalor.Client.Rest;
using Dordalor.Client.Rest.Error;
using Dordalor.Client.Serializers;
using Dordalor.Client.Sync;
using Dordalor.Client.Threading;
using Retlang.Channels;
using Retlang.Fibers;
using Xunit;
using Serialized = Dordalor.Client.Sync.Serialized;

namespace Dordalor.Tests.Rest
{
    /// <summary>
    /// The session's calls as the engine makes them: Session over the logging WebServicesClient
    /// over the REST client, whose home layer comes from the stored layers file, answered by a
    /// service on this machine's loopback.
    /// </summary>
    [Collection("Registry")]
    public class SessionCallTests : IDisposable
    {
        private const int HomeLayer = 2;
        private readonly string dataFolder = Path.Combine(Path.GetTempPath(), "dordalor-session-" + Guid.NewGuid().ToString("N"));
        private readonly RegistrySettings settings = new RegistrySettings();
        private readonly System.Security.SecureString previousMachineToken;
        private int logins;
        private ServiceLocator serviceLocator;

        public SessionCallTests()
        {
            this.previousMachineToken = this.settings.MachineToken;
            this.settings.MachineToken = "machine-secret".ConvertStringToSecureString();
        }

        public void Dispose()
        {
            this.settings.MachineToken = this.previousMachineToken;
            if (Directory.Exists(this.dataFolder))
            {
                Directory.Delete(this.dataFolder, true);
            }
        }

        private Session Start(LoopbackService service)
        {
            var serviceLocator = this.serviceLocator = new ServiceLocator();
            var previousDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", this.dataFolder);
            serviceLocator.Paths = new Paths();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", previousDataHome);
            serviceLocator.Settings.RegistrySettings = this.settings;
            serviceLocator.Platform = new Platform();
            serviceLocator.Application = new Dordalor.Client.Application();
            ((Dordalor.Client.Application)serviceLocator.Application).Initialize(serviceLocator);
            var serverUrls = new ServerUrls();
            serverUrls.InitializeUrls(serviceLocator);
            serviceLocator.ServerUrls = serverUrls;
            var executor = new Executor();
            serviceLocator.Threading.CreateNewFiber = owner =>
            {
                var fiber = new ThreadFiber(executor, owner.GetType().Name, true, ThreadPriority.Normal);
                fiber.Start();
                return fiber;
            };

            // The layers as the layer set stores them, the home one served here.
            Directory.CreateDirectory(Path.GetDirectoryName(serviceLocator.Paths.RegionalOrchestrationLayersPath));
            using (var stream = System.IO.File.Create(serviceLocator.Paths.RegionalOrchestrationLayersPath))
            {
                new XmlSerializer<Serialized.RegionalOrchestrationLayer[]>().Serialize(stream, new[]
                {
                    new Serialized.RegionalOrchestrationLayer { Id = HomeLayer, Name = "home", ServiceBaseUrl = service.BaseUrl, IsHome = true },
                });
            }

            var client = new Dordalor.Client.WebServicesClient(new Dordalor.Client.Sync.WebServicesClient());
            serviceLocator.Sync.WebServicesClient = client;
            serviceLocator.Sync.RegionalOrchestrationLayerSet = new RegionalOrchestrationLayerSet();
            var session = new Session();
            serviceLocator.Sync.Session = session;
            client.Initialize(serviceLocator);
            ((RegionalOrchestrationLayerSet)serviceLocator.Sync.RegionalOrchestrationLayerSet).Initialize(serviceLocator);
            session.Initialize(serviceLocator);
            serviceLocator.Sync.RegionalOrchestrationLayerSet.StartState();
            return session;
        }

        /// <summary>Logins hand out t1, t2 …; the policy is empty; the rest as the test says.</summary>
        private LoopbackService.Reply Common(HttpListenerRequest request, Func<HttpListenerRequest, LoopbackService.Reply> other)
        {
            if (request.Url.AbsolutePath.StartsWith("/tokens/machine/"))
            {
                var token = new Dordalor.Client.Rest.Token { Id = "t" + Interlocked.Increment(ref this.logins), Duration = 60 };
                return new LoopbackService.Reply { Body = LoopbackService.Xml(new[] { token }, "ArrayOfToken") };
            }
            if (request.Url.AbsolutePath == "/policy")
            {
                return new LoopbackService.Reply { Body = LoopbackService.Xml(new Dordalor.Client.Rest.Policy()) };
            }
            return other(request);
        }

        [Fact]
        public void ARefusedSessionTokenLogsInAgainAndTheCallIsRetriedWithTheNewToken()
        {
            using (var service = new LoopbackService(r => Common(r, request =>
                request.Headers["X-SessionToken"] == "Bearer t2"
                    ? new LoopbackService.Reply { Body = LoopbackService.Xml(new Status { Interval = 30 }) }
                    : new LoopbackService.Reply { Status = 401, Description = "Unauthorized" })))
            {
                var session = Start(service);
                session.ReLogin();
                Assert.True(session.Connected);

                var status = session.GetStatus(HomeLayer);

                Assert.Equal(30, status.Interval);
                Assert.Equal("t2", session.TokenId);
                Assert.Equal(new[] { "GET /status Bearer t1", "GET /status Bearer t2" },
                    service.Requests.Where(r => r.StartsWith("GET /status")));

                // Without retry the refusal of the next token (t3) reaches the caller.
                Assert.Equal(HttpStatusCode.Unauthorized, Assert.Throws<WebErrorException>(() =>
                {
                    session.ReLogin();
                    session.GetStatus(HomeLayer, autoRetry: false);
                }).StatusCode);
            }
        }

        [Fact]
        public void ErrorRepliesBecomeTheirExceptionsAndNoReplyLeavesTheSessionOffline()
        {
            var irmRefusal = new HttpError { ErrorReasonCode = ErrorReasonCode.IrmSharingToForeignUserForbiden, ErrorReasonDescription = "foreign" };
            var service = new LoopbackService(r => Common(r, request =>
                request.Url.Query.Contains("sendemail")
                    ? new LoopbackService.Reply { Status = 403, Body = LoopbackService.Xml(irmRefusal) }
                    : new LoopbackService.Reply
                    {
                        Status = 412, Description = "Precondition Failed", Body = "<HttpError/>",
                        Headers = { { "Retry-After", "120" }, { WebErrorException.DORDALOR_TRANSACTION_ID, "tx-1" } },
                    }));
            Session session;
            using (service)
            {
                session = Start(service);
                session.ReLogin();
                var links = new[] { new Link { SyncPointId = 5, VirtualPath = "/Team/a.docx" } };

                Assert.Throws<SharedLinkIrmFailedException>(() => session.PostLinks(HomeLayer, links, sendEmail: true));

                var outdated = Assert.Throws<WebErrorException>(() => session.PostLinks(HomeLayer, links));
                Assert.Equal(HttpStatusCode.PreconditionFailed, outdated.StatusCode);
                Assert.Equal(TimeSpan.FromSeconds(120), outdated.RetryAfter);
                Assert.Equal("tx-1", outdated.TransactionId);
                Assert.Equal("<HttpError/>", outdated.Response);
            }

            // The service is gone: no reply at all stays a WebException and the session goes offline.
            var unreachable = Assert.Throws<WebException>(() => session.GetStatus(HomeLayer, autoRetry: false));
            Assert.Null(unreachable.Response);
            Assert.NotNull(unreachable.GetRequest());
            Assert.False(session.Connected);
        }

        [Fact]
        public void NewsFeedPagesFollowTheContinuationPathAndFileIdsGoAHundredARequest()
        {
            var syncPoint = new SyncPointId(7, HomeLayer);
            using (var service = new LoopbackService(r => Common(r, request =>
            {
                if (request.Url.AbsolutePath == "/syncpoints/7/newsfeed")
                {
                    var since = request.QueryString["since"];
                    if (since == "1")
                    {
                        return new LoopbackService.Reply { Status = 416, Description = "Requested Range Not Satisfiable" };
                    }
                    var page = new LoopbackService.Reply { Body = LoopbackService.Xml(new[] { new Event { Id = since == "10" ? 11 : 12 } }, "ArrayOfEvent") };
                    if (since == "10")
                    {
                        page.Headers[Dordalor.Client.Constants.X_DORDALOR_CONTINUATION_URL] = "/syncpoints/7/newsfeed?since=11";
                    }
                    return page;
                }
                var ids = request.QueryString["ids"].Split(',');
                return new LoopbackService.Reply
                {
                    Body = LoopbackService.Xml(ids.Select(id => new Dordalor.Client.Rest.File { FileId = long.Parse(id) }), "ArrayOfFile"),
                };
            })))
            {
                var session = Start(service);
                session.ReLogin();

                var pages = session.GetNewsFeed(syncPoint, 10).ToArray();
                Assert.Equal(new[] { 11L, 12L }, pages.Select(p => p.Single().Id));

                // The server no longer holds the events after the one asked from.
                Assert.Throws<EventIdOutdatedException>(() => session.GetNewsFeed(syncPoint, 1).ToArray());

                var files = session.GetFiles(syncPoint, Enumerable.Range(1, 250).Select(i => (long)i)).ToArray();
                Assert.Equal(new[] { 100, 100, 50 }, files.Select(f => f.Length));
                Assert.Equal(250L, files.Last().Last().FileId);
            }
        }

        [Fact]
        public void StorageEndpointsFromTheServiceTakeTheirProtocolVersionAndHowTheyAuthenticate()
        {
            var storage = new[]
            {
                new Dordalor.Client.Rest.Storage.StorageEndpoint
                {
                    Id = Guid.NewGuid(), Name = "secured", ProtocolVersion = 1.6f, RequiresStorageAuthentication = 1,
                    UserStoragePasswordStatus = Dordalor.Client.Rest.Storage.UserStoragePasswordStatus.Has_Confirmation_Code,
                    Urls = new[] { new Dordalor.Client.Rest.Storage.StorageEndpointUrl { Url = "http://storage.localhost" } },
                },
                new Dordalor.Client.Rest.Storage.StorageEndpoint
                {
                    Id = Guid.NewGuid(), Name = "open", ProtocolVersion = 1.2f, RequiresStorageAuthentication = 0,
                    UserStoragePasswordStatus = Dordalor.Client.Rest.Storage.UserStoragePasswordStatus.Has_Storage_Password,
                    Urls = new[] { new Dordalor.Client.Rest.Storage.StorageEndpointUrl { Url = "http://open.localhost" } },
                },
            };
            using (var service = new LoopbackService(r => Common(r, request =>
                new LoopbackService.Reply { Body = LoopbackService.Xml(storage, "ArrayOfStorageEndpoint") })))
            {
                var session = Start(service);
                session.ReLogin();

                var endpoints = session.GetStorageEndpoints(HomeLayer);

                Assert.Equal(new[] { TransferHttpProtocolVersion.v1_6, TransferHttpProtocolVersion.v1_2 }, endpoints.Select(e => e.TransferHttpProtocolVersion).ToArray());
                Assert.Equal(new[] { AuthenticationMethod.HasConfirmationCode, AuthenticationMethod.None }, endpoints.Select(e => e.AuthenticationMethod).ToArray());
                Assert.All(endpoints, e => Assert.Equal(HomeLayer, e.RegionalOrchestrationLayerId));
                Assert.Equal("http://storage.localhost/v5/files?syncpoint_id=7&file_version_id=3", endpoints[0].GetDownloadUrl(new SyncPointId(7, HomeLayer), 3));
            }
        }

        [Fact]
        public void ALoginRefusedForTheMachineTellsThatItIsUnlinkedOrThatItsCredentialsExpired()
        {
            var refusals = new[] { ResponseTextConstants.InvalidMachineCredentials, ResponseTextConstants.DEVICE_TOKEN_EXPIRED };
            var refused = 0;
            using (var service = new LoopbackService(request =>
                new LoopbackService.Reply { Status = 401, Description = refusals[Interlocked.Increment(ref refused) - 1] }))
            {
                var session = Start(service);
                var unlinked = new BlockingCollection<InvalidMachineMessage>();
                var expired = new BlockingCollection<object>();
                this.serviceLocator.Events.InvalidMachineMessage.SubscribeOnProducerThreads(m => unlinked.Add(m));
                this.serviceLocator.Events.CredentialsExpired.SubscribeOnProducerThreads(m => expired.Add(new object()));

                session.ReLogin();
                Assert.Equal(this.settings.MachineId, Assert.Single(unlinked).Guid);
                Assert.Empty(expired);

                session.ReLogin();
                Assert.Single(expired);
                Assert.Single(unlinked);
                Assert.False(session.Connected);
            }
        }
    }
}
