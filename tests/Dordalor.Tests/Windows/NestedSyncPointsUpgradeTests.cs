using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Dordalor.Client;
using Dordalor.Client.Rest;
using Dordalor.Client.Sync;
using Dordalor.Client.Threading;
using Dordalor.Client.Upgrade;
using Microsoft.Win32;
using Retlang.Channels;
using Xunit;
using SyncPoint = Dordalor.Client.Rest.SyncPoint;
using WindowsUpgradeFromNestedSyncpoints = Dordalor.Client.Windows.UpgradeFromNestedSyncpoints;

namespace Dordalor.Tests.Windows
{
    /// <summary>
    /// The upgrade the Module adds to the platform's upgraders: once connected, it drops the old
    /// AllowNestedSyncpoints setting, asks the service for the sync points and hands the mapped ones
    /// nested in another to the UI (MigrateNestedSyncPoints), then marks itself done.
    /// </summary>
    [Collection("Registry")]
    public class NestedSyncPointsUpgradeTests : IDisposable
    {
        private const string AllowNestedSyncpoints = "AllowNestedSyncpoints";
        /// <summary>
        /// Each test instance gets its own default location, so runs do not share paths.
        /// </summary>
        private readonly string defaultLocation = Path.Combine(Path.GetTempPath(), "dordalor-nested-" + Guid.NewGuid().ToString("N"));
        private readonly ServiceLocator serviceLocator = new ServiceLocator();
        private readonly Tracker tracker = new Tracker();
        private readonly List<MigrateNestedSyncPoints> published = new List<MigrateNestedSyncPoints>();

        public NestedSyncPointsUpgradeTests()
        {
            // Removing the client's key first keeps values from another test from changing the
            // outcome.
            Registry.CurrentUser.DeleteSubKeyTree(RegistrySettings.RELATIVE_REGISTRY_PATH, false);
            Registry.SetValue(RegistrySettings.BASE_REGISTRY_USER_PATH, RegistrySettings.ROOT_SYNC_POINT_FOLDER_NAME, this.defaultLocation);
            // The old setting is present so the test can see that the upgrade removes it.
            Registry.SetValue(RegistrySettings.BASE_REGISTRY_USER_PATH, AllowNestedSyncpoints, 1);
            var settings = new RegistrySettings();
            // RegistrySettings is initialized after the values above are written.
            settings.Initialize(this.serviceLocator);
            this.serviceLocator.Settings.RegistrySettings = settings;
            this.serviceLocator.Threading.Pauser = new Pauser();
            this.serviceLocator.Upgrade.UpgradeTracker = this.tracker;
            // A producer-thread subscription runs on the publishing thread, so the list is filled
            // by the time PerformUpgrade returns.
            this.serviceLocator.Upgrade.MigrateNestedSyncPoints.SubscribeOnProducerThreads(m => this.published.Add(m));
        }

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(RegistrySettings.RELATIVE_REGISTRY_PATH, false);
        }

        [Fact]
        public void NestedMappedSyncPointsGoToTheUserAndTheOldSettingGoes()
        {
            var team = Mapped(1, "Team", Path.Combine(this.defaultLocation, "Team"));
            var nested = Mapped(2, "Plans", Path.Combine(this.defaultLocation, "Team", "Plans"));
            var elsewhere = Mapped(3, "Other", Path.Combine(this.defaultLocation, "Other"));
            var unmapped = Mapped(4, "Old", Path.Combine(this.defaultLocation, "Team", "Old"));
            // An unmapped sync point inside Team is not reported.
            unmapped.Mapped = false;

            this.Upgrade(team, nested, elsewhere, unmapped);

            Assert.Null(Registry.GetValue(RegistrySettings.BASE_REGISTRY_USER_PATH, AllowNestedSyncpoints, null));
            var migration = Assert.Single(this.published);
            // Only Plans is nested: Team is inside no other sync point, Other sits beside it, and
            // Old is unmapped.
            var info = Assert.Single(migration.NestedSyncPoints);
            Assert.Equal("Plans", info.SyncPointName);
            Assert.Equal(nested.Owner.Id, info.OwnerID);
            // Each CSV line holds the quoted name and the quoted path, separated by a comma.
            Assert.Contains("\"Plans\",\"" + nested.Path + "\"", migration.NestingCSV);
            Assert.Equal(UpgradeNeeded.UpgradeFromNestedSyncPoints, Assert.Single(this.tracker.Completed));
        }

        [Fact]
        public void OnlyPathsOnTheSameSideOfTheDefaultLocationNest()
        {
            var outsideParent = Path.Combine(Path.GetTempPath(), "dordalor-outer-" + Guid.NewGuid().ToString("N"));
            // The default location sits inside a sync point mapped outside it: what is inside the
            // default location is not reported as nested under that one.
            Registry.SetValue(RegistrySettings.BASE_REGISTRY_USER_PATH, RegistrySettings.ROOT_SYNC_POINT_FOLDER_NAME, Path.Combine(outsideParent, "Default"));
            var outer = Mapped(1, "Outer", outsideParent);
            var inside = Mapped(2, "Inside", Path.Combine(outsideParent, "Default", "Inside"));
            var besideDefault = Mapped(3, "Beside", Path.Combine(outsideParent, "Beside"));

            // Outer contains both Default and Beside. Only Beside is on Outer's side of the
            // default location.
            this.Upgrade(outer, inside, besideDefault);

            var migration = Assert.Single(this.published);
            Assert.Equal(new[] { "Beside" }, migration.NestedSyncPoints.Select(n => n.SyncPointName));
        }

        [Fact]
        public void AnUpgradeDoneBeforeIsNotRepeated()
        {
            // Marked as done before the run.
            this.tracker.Completed.Add(UpgradeNeeded.UpgradeFromNestedSyncPoints);

            this.Upgrade(Mapped(1, "Team", Path.Combine(this.defaultLocation, "Team")), Mapped(2, "Plans", Path.Combine(this.defaultLocation, "Team", "Plans")));

            Assert.Empty(this.published);
            // The old setting is kept, because the upgrade did nothing.
            Assert.NotNull(Registry.GetValue(RegistrySettings.BASE_REGISTRY_USER_PATH, AllowNestedSyncpoints, null));
        }

        private void Upgrade(params SyncPoint[] syncPoints)
        {
            // The proxy answers every call on ISession, and its Invoke fails the test on any call
            // other than GetSyncPoints.
            this.serviceLocator.Sync.Session = (ISession)new SessionReturning(syncPoints).GetTransparentProxy();
            var upgrade = new WindowsUpgradeFromNestedSyncpoints();
            // Initialize as the start does; PerformUpgrade is what it runs once the session connects.
            this.serviceLocator.Threading.CreateNewFiber = owner => new Retlang.Fibers.PoolFiber();
            upgrade.Initialize(this.serviceLocator);
            upgrade.PerformUpgrade();
        }

        private static SyncPoint Mapped(long id, string name, string path)
        {
            return new SyncPoint
            {
                Id = id,
                Name = name,
                Path = path,
                Mapped = true,
                Owner = new User { Id = Guid.NewGuid(), EmailAddress = name + "@example.com" },
                Mappings = new[] { new Mapping { Machine = new Machine { Name = "PC" }, Path = path } },
            };
        }

        private sealed class Tracker : IUpgradeTracker
        {
            public List<UpgradeNeeded> Completed { get; } = new List<UpgradeNeeded>();

            public void StartState()
            {
            }

            /// <summary>
            /// An upgrade counts as needed until it is marked complete here.
            /// </summary>
            public bool IsUpgradeNeeded(UpgradeNeeded upgrade) => !this.Completed.Contains(upgrade);

            public void SetUpgradeComplete(UpgradeNeeded upgrade) => this.Completed.Add(upgrade);
        }

        /// <summary>The service's answer to GetSyncPoints; the upgrade makes no other call.</summary>
        private sealed class SessionReturning : RealProxy
        {
            private readonly SyncPoint[] syncPoints;

            public SessionReturning(SyncPoint[] syncPoints) : base(typeof(ISession))
            {
                this.syncPoints = syncPoints;
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                Assert.Equal(nameof(ISession.GetSyncPoints), call.MethodName);
                // Returns the result with no out arguments.
                return new ReturnMessage(new SyncPointsResult(this.syncPoints, null), null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
