using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using System.Threading;
using Dordalor.Client;
using Dordalor.Client.App;
using Dordalor.Client.Service;
using Dordalor.Client.Service.Thrift;
using Dordalor.Client.Shell;
using Dordalor.Client.Sync;
using Dordalor.Client.Threading;
using Retlang.Fibers;
using Xunit;

namespace Dordalor.Tests.Programs
{
    using Events = Dordalor.Client.Service.Events;

    /// <summary>
    /// 003's command-line job: a second start of the program with a single syncp:// argument hands
    /// the command to the running client's sync service over Thrift (ports and token through the
    /// registry settings) and exits. The running client is stood for by its ThriftServiceListener,
    /// as 003's App starts it, over the test's own ISyncService.
    /// </summary>
    [Collection("Registry")]
    public class ArgumentProcessorTests : IDisposable
    {
        private readonly SyncServiceDouble syncService = new SyncServiceDouble();
        private readonly ThriftServiceListener listener;

        public ArgumentProcessorTests()
        {
            var serviceLocator = new ServiceLocator();
            serviceLocator.Settings.RegistrySettings = new RegistrySettings();
            var executor = new Executor();
            serviceLocator.Threading.CreateNewFiber = owner =>
            {
                var fiber = new ThreadFiber(executor, owner.GetType().Name, true, ThreadPriority.Normal);
                fiber.Start();
                return fiber;
            };
            this.listener = new ThriftServiceListener(serviceLocator, (ISyncService)this.syncService.GetTransparentProxy(), new Events());
            this.listener.Listen();
        }

        public void Dispose()
        {
            this.listener.Dispose();
        }

        /// <summary>
        /// The link the client writes into the drive for a sync point not mapped here; the shell
        /// hands its URL to a second start of the program.
        /// </summary>
        [Fact]
        public void TheDriveLinkOfASyncPointOpensItOnline()
        {
            var content = Encoding.Default.GetString(UrlSchemeCommands.CreateSyncPointBrowseCommandContent(new SyncPointId(42, 3)));
            var url = content.Split(new[] { "\r\n" }, StringSplitOptions.None).Single(line => line.StartsWith("URL=")).Substring(4);

            Assert.True(ArgumentProcessor.TryProcessCommandArguments(new[] { url }));

            Assert.True(this.syncService.Calls.TryDequeue(out var call));
            Assert.Equal("BrowseSyncPointOnlineById", call.MethodName);
            Assert.Equal(new SyncPointId(42, 3), call.Args[0]);
        }

        [Fact]
        public void OtherArgumentsAreLeftToTheNormalStart()
        {
            Assert.False(ArgumentProcessor.TryProcessCommandArguments(null));
            Assert.False(ArgumentProcessor.TryProcessCommandArguments(new string[0]));
            Assert.False(ArgumentProcessor.TryProcessCommandArguments(new[] { "silent" }));
            Assert.False(ArgumentProcessor.TryProcessCommandArguments(new[] { "syncp://browse/3/42", "silent" }));

            Assert.True(this.syncService.Calls.IsEmpty);
        }

        [Fact]
        public void ABrowseLinkWithoutBothIdsCallsNothing()
        {
            Assert.True(ArgumentProcessor.TryProcessCommandArguments(new[] { "syncp://browse/3" }));
            Assert.True(ArgumentProcessor.TryProcessCommandArguments(new[] { "syncp://open/3/42" }));

            Assert.True(this.syncService.Calls.IsEmpty);
        }

        /// <summary>
        /// The test's own ISyncService: records each call.
        /// </summary>
        private class SyncServiceDouble : RealProxy
        {
            public SyncServiceDouble() : base(typeof(ISyncService))
            {
            }

            public ConcurrentQueue<IMethodCallMessage> Calls { get; } = new ConcurrentQueue<IMethodCallMessage>();

            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                this.Calls.Enqueue(call);
                return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
