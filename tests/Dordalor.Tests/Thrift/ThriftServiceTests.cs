using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Dordalor.Client;
using Dordalor.Client.Service;
using Dordalor.Client.Service.Thrift;
using Dordalor.Client.Sync;
using Dordalor.Client.Threading;
using Dordalor.Tests.UI;
using Xunit;

namespace Dordalor.Tests.Thrift
{
    using Events = Dordalor.Client.Service.Events;

    /// <summary>
    /// The sync service served to other processes on loopback, as 003's App starts it (a
    /// ThriftServiceListener over the engine's ISyncService and Events) and as 003's
    /// ArgumentProcessor calls it (a ThriftSyncClient, given to CommandExecutor). Ports and token
    /// pass through the registry settings, as between the two processes. Of the core Module's
    /// parts, the two these classes use are made as Module makes them: the registry settings and
    /// the fibers.
    /// </summary>
    [Collection("Registry")]
    public class ThriftServiceTests : IDisposable
    {
        private readonly ServiceLocator serviceLocator = new ServiceLocator();
        private readonly Fake<ISyncService> syncService = Fake<ISyncService>.New();
        private readonly Events events = new Events();
        private readonly ThriftServiceListener listener;

        public ThriftServiceTests()
        {
            var settings = new RegistrySettings();
            this.serviceLocator.Settings.RegistrySettings = settings;
            settings.Initialize(this.serviceLocator);
            Engine.EngineRig.FibersOnOwnThreads(this.serviceLocator);
            this.listener = new ThriftServiceListener(this.serviceLocator, this.syncService.Object, this.events);
            this.listener.Listen();
        }

        public void Dispose()
        {
            this.listener.Dispose();
        }

        private ThriftSyncClient Connect()
        {
            return new ThriftSyncClient(this.serviceLocator, () => this.serviceLocator.Settings.RegistrySettings.ServicePort);
        }

        [Fact]
        public void TheBrowseCommandReachesTheSyncService()
        {
            using (var client = this.Connect())
            {
                new CommandExecutor(client).Execute("browse", "7", "42");
            }

            Assert.Equal(new SyncPointId(42, 7), Assert.Single(this.syncService.CallsTo("BrowseSyncPointOnlineById"))[0]);
        }

        [Fact]
        public void AnswersAndAMissingSyncPointComeBackToTheCaller()
        {
            this.syncService
                .On("GetInUseState", a => "/data/report.docx".Equals(a[0]) ? InUseState.EditedRemotely : InUseState.Synced)
                .On("GetSyncPoint", a => throw new SyncPointNotFoundException((SyncPointId)a[0]));

            using (var client = this.Connect())
            {
                Assert.Equal(InUseState.EditedRemotely, client.GetInUseState("/data/report.docx"));
                var missing = Assert.Throws<SyncPointNotFoundException>(() => client.GetSyncPoint(new SyncPointId(42, 7)));
                Assert.Equal(new SyncPointId(42, 7), missing.SyncPointId);
            }
        }

        [Fact]
        public void AFolderThatCannotBeAddedComesBackWithTheReason()
        {
            this.syncService.On("Add", a => throw new CantCreateSyncpointException(new Dordalor.Client.Cache.SyncPath((string)a[0]), CanMapAtPathStatus.FolderNameTooLong));

            using (var client = this.Connect())
            {
                var refused = Assert.Throws<CantCreateSyncpointException>(() => client.Add(@"E:\Photos"));
                Assert.Equal(CanMapAtPathStatus.FolderNameTooLong, refused.Reason);
            }
        }

        [Fact]
        public void NoFileInUseComesBackAsNull()
        {
            using (var client = this.Connect())
            {
                Assert.Null(client.FindLocalFileInUse("/data/report.docx"));
            }
        }

        [Fact]
        public void AnEventComesBackThroughTheEventsPort()
        {
            var clientEvents = new Events();
            var received = new BlockingCollection<IEnumerable<string>>();
            var running = new ManualResetEventSlim();
            var fiber = this.serviceLocator.Threading.CreateNewFiber(this);
            clientEvents.PathsExcludedStateChanged.Subscribe(fiber, received.Add);
            var outside = new BlockingCollection<string>();
            clientEvents.DisplayNotPartOfASyncPoint.Subscribe(fiber, outside.Add);

            using (var receiver = new ThriftEventsReciever(this.serviceLocator, () => this.serviceLocator.Settings.RegistrySettings.EventPort, clientEvents))
            {
                receiver.Running += running.Set;
                new Thread(receiver.Run) { IsBackground = true }.Start();
                // The sender has subscribed to the service's events once it says it is running.
                Assert.True(running.Wait(TimeSpan.FromSeconds(10)));

                this.events.PathsExcludedStateChanged.Publish(new[] { "/data/drafts" });

                Assert.True(received.TryTake(out var paths, TimeSpan.FromSeconds(10)));
                Assert.Equal(new[] { "/data/drafts" }, paths);

                // A path the shell asked about that no sync point holds is told to the client too.
                this.events.DisplayNotPartOfASyncPoint.Publish("/data/outside");
                Assert.True(outside.TryTake(out var path, TimeSpan.FromSeconds(10)));
                Assert.Equal("/data/outside", path);
            }
            fiber.Dispose();
        }

        /// <summary>
        /// Every EnumConverter pair that 007's code calls, found in its IL, converts each member of
        /// its source enum: a member without a counterpart of the same name makes the pair's static
        /// constructor throw, and with it every call and event that converts that enum.
        /// </summary>
        [Fact]
        public void EachEnumConvertedOverThriftHasEveryMemberOnTheOtherSide()
        {
            var module = typeof(EnumConverter<,>).Module;
            var pairs = new HashSet<Type>();
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (var type in module.GetTypes())
            {
                foreach (var method in type.GetMethods(all).Cast<MethodBase>().Concat(type.GetConstructors(all)))
                {
                    var il = method.GetMethodBody()?.GetILAsByteArray() ?? new byte[0];
                    for (var i = 0; i + 4 < il.Length; i++)
                    {
                        // call <member reference>
                        if (il[i] == 0x28 && il[i + 4] == 0x0A)
                        {
                            try
                            {
                                var callee = module.ResolveMethod(BitConverter.ToInt32(il, i + 1));
                                if (callee.DeclaringType.IsGenericType && callee.DeclaringType.GetGenericTypeDefinition() == typeof(EnumConverter<,>))
                                {
                                    pairs.Add(callee.DeclaringType);
                                }
                            }
                            catch (ArgumentException)
                            {
                                // Bytes that only look like a call.
                            }
                        }
                    }
                }
            }

            Assert.Contains(typeof(EnumConverter<CanChangeFileLock, Dordalor.Client.Service.Thrift.Generated.CanChangeFileLock>), pairs);
            var unmatched = new List<string>();
            foreach (var pair in pairs)
            {
                foreach (var value in Enum.GetValues(pair.GetGenericArguments()[0]))
                {
                    try
                    {
                        pair.GetMethod("Convert").Invoke(null, new[] { value });
                    }
                    catch (TargetInvocationException e)
                    {
                        unmatched.Add(e.InnerException.InnerException?.Message ?? e.InnerException.Message);
                        break;
                    }
                }
            }
            Assert.Empty(unmatched);
        }
    }
}
