using System;
using System.Linq;
using System.Text;
using Dordalor.Client;
using Dordalor.Client.App;
using Dordalor.Client.Service;
using Dordalor.Client.Service.Thrift;
using Dordalor.Client.Shell;
using Dordalor.Client.Sync;
using Dordalor.Tests.UI;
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
        private readonly Fake<ISyncService> syncService = Fake<ISyncService>.New();
        private readonly ThriftServiceListener listener;

        public ArgumentProcessorTests()
        {
            var serviceLocator = new ServiceLocator();
            serviceLocator.Settings.RegistrySettings = new RegistrySettings();
            Engine.EngineRig.FibersOnOwnThreads(serviceLocator);
            this.listener = new ThriftServiceListener(serviceLocator, this.syncService.Object, new Events());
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

            var call = Assert.Single(this.syncService.Calls);
            Assert.Equal("BrowseSyncPointOnlineById", call.Key);
            Assert.Equal(new SyncPointId(42, 3), call.Value[0]);
        }

        [Fact]
        public void OtherArgumentsAreLeftToTheNormalStart()
        {
            Assert.False(ArgumentProcessor.TryProcessCommandArguments(null));
            Assert.False(ArgumentProcessor.TryProcessCommandArguments(new string[0]));
            Assert.False(ArgumentProcessor.TryProcessCommandArguments(new[] { "silent" }));
            Assert.False(ArgumentProcessor.TryProcessCommandArguments(new[] { "syncp://browse/3/42", "silent" }));

            Assert.True(this.syncService.Calls.Count == 0);
        }

        [Fact]
        public void ABrowseLinkWithoutBothIdsCallsNothing()
        {
            Assert.True(ArgumentProcessor.TryProcessCommandArguments(new[] { "syncp://browse/3" }));
            Assert.True(ArgumentProcessor.TryProcessCommandArguments(new[] { "syncp://open/3/42" }));

            Assert.True(this.syncService.Calls.Count == 0);
        }
    }
}
