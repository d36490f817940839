using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Dordalor.Client;
using Dordalor.Client.OS;
using Dordalor.Client.Service;
using Dordalor.Client.UI.WPF.UserSettings;
using Microsoft.Win32;
using Retlang.Channels;
using Xunit;

namespace Dordalor.Tests.Engine
{
    /// <summary>
    /// The engine's start as the program makes it (003 App.Application_Startup): a ServiceLocator,
    /// the user settings, the core Module, then StartupSequence.StartInternalService. Its files go
    /// to a folder of the test's own; its settings are the registry's (Mono's own here), where the
    /// service address is this machine's and the computer is registered only where a test says so.
    /// </summary>
    [Collection("Registry")]
    public partial class StartTests : IDisposable
    {
        private readonly string dataFolder = Path.Combine(Path.GetTempPath(), "dordalor-start-" + Guid.NewGuid().ToString("N"));
        private readonly MachineSettings machineSettings;

        public StartTests()
        {
            Directory.CreateDirectory(this.dataFolder);
            // Paths keeps the log and the database there.
            this.machineSettings = new MachineSettings(this.dataFolder);
            Registry.SetValue(RegistrySettings.BASE_REGISTRY_USER_PATH, RegistrySettings.SERVICE_SUBDOMAIN_NAME, "service");
        }

        public void Dispose()
        {
            this.machineSettings.Dispose();
            Directory.Delete(this.dataFolder, true);
        }

        [Fact]
        public void AnUnregisteredComputerStartsItsEngineAndWaitsForSetUp()
        {
            var serviceLocator = new ServiceLocator();
            serviceLocator.Settings.UserSettings = new UserXmlSettings();
            new Module().Load(serviceLocator);
            var startupSequence = new StartupSequence(serviceLocator);
            var finished = false;
            startupSequence.Finished += (sender, args) => finished = true;

            startupSequence.StartInternalService();

            try
            {
                // The logger writes its header to the log file under the user's storage.
                Assert.StartsWith(this.dataFolder, serviceLocator.Paths.LogFilePath);
                Assert.Contains(serviceLocator.Logger.Header, ReadShared(serviceLocator.Paths.LogFilePath));

                // The fibers Initialize made run their work.
                var ran = new ManualResetEventSlim();
                serviceLocator.MetaData.MetaDataFiber.Enqueue(ran.Set);
                Assert.True(ran.Wait(TimeSpan.FromSeconds(10)));

                // The service address is this machine's.
                Assert.Equal("localhost", new Uri(serviceLocator.ServerUrls.FallbackServiceBaseUrl).Host.Split('.')[1]);

                // Not registered: the start stops after Initialize and waits for set-up to complete.
                Assert.False(serviceLocator.Settings.RegistrySettings.IsRegistered());
                Assert.NotNull(startupSequence.SyncService);
                Assert.False(finished);
            }
            finally
            {
                StopEngine(serviceLocator);
            }
        }

        [Fact]
        public void ARegisteredComputerStartsItsStateAndLogsIn()
        {
            // A computer set up before: its id and token are in the registry, as SyncService.UpdateCredentials leaves them.
            Registry.SetValue(RegistrySettings.BASE_REGISTRY_USER_PATH, RegistrySettings.ROOT_SYNC_POINT_FOLDER_NAME, Path.Combine(this.dataFolder, "Dordalor"));
            var serviceLocator = new ServiceLocator();
            serviceLocator.Settings.UserSettings = new UserXmlSettings();
            new Module().Load(serviceLocator);
            serviceLocator.Settings.RegistrySettings.MachineId = Guid.NewGuid();
            var token = new System.Security.SecureString();
            token.AppendChar('t');
            serviceLocator.Settings.RegistrySettings.MachineToken = token;
            var startupSequence = new StartupSequence(serviceLocator);
            var finished = false;
            startupSequence.Finished += (sender, args) => finished = true;
            var connectionTold = new ManualResetEventSlim();
            serviceLocator.Events.SessionConnectionMessage.SubscribeOnProducerThreads(_ => connectionTold.Set());

            try
            {
                startupSequence.StartInternalService();

                // The state started (the data store's database is open) and the parts started.
                Assert.True(finished);
                Assert.True(File.Exists(serviceLocator.Paths.DbPath));
                Assert.True(connectionTold.Wait(TimeSpan.FromSeconds(10)));
                // No service runs at this machine's address: the session stays offline and retries.
                Assert.False(serviceLocator.Sync.Session.Connected);
            }
            finally
            {
                StopEngine(serviceLocator);
            }
        }

        [Fact]
        public void ASyncPointMappedOffTheFixedDrivesIsToldToTheWindowOnceTheSyncPointsAreReady()
        {
            // A computer set up before, whose sync point is mapped at a folder the drive check
            // takes for a network share (a path starting with '/').
            var team = Path.Combine(this.dataFolder, "Team");
            var paths = new Paths();
            Directory.CreateDirectory(paths.UserStoragePath);
            using (var stream = File.Create(paths.SyncPointsPath))
            {
                var stored = new Dordalor.Client.Sync.SyncPoint(new Dordalor.Client.Rest.SyncPoint { Id = 12, Name = "Team", Type = Dordalor.Client.Rest.SyncPointType.Custom, RootFolderId = 120 })
                    .SetState(Dordalor.Client.Sync.SyncPointState.MappedLocally, new Dordalor.Client.Cache.SyncPath(team));
                new Dordalor.Client.Serializers.XmlSerializer<Dordalor.Client.Sync.Serialized.SyncPoint[]>().Serialize(stream, new[] { stored.ToSerialized() });
            }
            var serviceLocator = new ServiceLocator();
            serviceLocator.Settings.UserSettings = new UserXmlSettings();
            new Module().Load(serviceLocator);
            serviceLocator.Settings.RegistrySettings.MachineId = Guid.NewGuid();
            serviceLocator.Settings.RegistrySettings.MachineToken = "t".ConvertStringToSecureString();
            var startupSequence = new Dordalor.Client.App.StartupSequence(serviceLocator);
            var told = new BlockingCollection<IEnumerable<Dordalor.Client.Sync.SyncPoint>>();
            startupSequence.Events.SyncPointsOnExternalDrive.SubscribeOnProducerThreads(told.Add);

            try
            {
                startupSequence.StartInternalService();
                // As 003's App does once its windows listen.
                startupSequence.Events.FinishSubscribe();

                Assert.True(told.TryTake(out var onExternalDrives, TimeSpan.FromSeconds(10)));
                Assert.Equal(team, onExternalDrives.Single().Path);
            }
            finally
            {
                StopEngine(serviceLocator);
            }
        }

        [Fact]
        public void TheProgramsOwnStartOpensNoEventPages()
        {
            // 003's StartupSequence (the one App starts) leaves the engine's event pages (add
            // computer, credentials expired, unlinked) to the UI's own windows.
            var serviceLocator = new ServiceLocator();
            serviceLocator.Settings.UserSettings = new UserXmlSettings();
            new Module().Load(serviceLocator);
            var launched = new ProcessUtilRecorder(serviceLocator.OS.ProcessUtil);
            serviceLocator.OS.ProcessUtil = launched;

            new Dordalor.Client.App.StartupSequence(serviceLocator).StartInternalService();

            try
            {
                serviceLocator.Events.CredentialsExpired.Publish(null);
                Assert.Empty(launched.Started);
            }
            finally
            {
                StopEngine(serviceLocator);
            }
        }

        /// <summary>Records the processes the engine starts; the rest goes to the real one.</summary>
        private sealed class ProcessUtilRecorder : IProcessUtil
        {
            private readonly IProcessUtil real;

            public ProcessUtilRecorder(IProcessUtil real) => this.real = real;

            public List<string> Started { get; } = new List<string>();

            public void StartAndForget(string processName) => this.Started.Add(processName);
            public bool IsFileLockedByApplication(Exception ex) => this.real.IsFileLockedByApplication(ex);
            public ApplicationInfo[] GetApplicationsLockingTheFile(Dordalor.Client.Cache.SyncPath syncPath) => this.real.GetApplicationsLockingTheFile(syncPath);
            public ApplicationInfo GetApplicationInfo(int pid) => this.real.GetApplicationInfo(pid);
            public string GetProcessName(int? processId) => this.real.GetProcessName(processId);
        }

        private static string ReadShared(string path)
        {
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    
        /// <summary>
        /// Stops an engine started here. The program's own quit (Application.Exit) ends the
        /// process, so the executor that runs every fiber's actions is switched off instead: the
        /// engine's scans, transfers and calls on its fibers are dropped from then on. Then its
        /// logger stops.
        /// </summary>
        internal static void StopEngine(ServiceLocator serviceLocator)
        {
            ((Dordalor.Client.Threading.Executor)serviceLocator.Threading.Executor).IsEnabled = false;
            serviceLocator.StopLogger();
        }

        /// <summary>A registry key's values and subkeys, kept in memory.</summary>
        internal sealed class KeySnapshot
        {
            private readonly List<Tuple<string, object, RegistryValueKind>> values = new List<Tuple<string, object, RegistryValueKind>>();
            private readonly Dictionary<string, KeySnapshot> subKeys = new Dictionary<string, KeySnapshot>();

            public static KeySnapshot Take(RegistryKey key)
            {
                var snapshot = new KeySnapshot();
                foreach (var name in key.GetValueNames())
                {
                    snapshot.values.Add(Tuple.Create(name, key.GetValue(name, null, RegistryValueOptions.DoNotExpandEnvironmentNames), key.GetValueKind(name)));
                }
                foreach (var name in key.GetSubKeyNames())
                {
                    using (var subKey = key.OpenSubKey(name))
                    {
                        snapshot.subKeys[name] = Take(subKey);
                    }
                }
                return snapshot;
            }

            public void Restore(string path)
            {
                using (var key = Registry.CurrentUser.CreateSubKey(path))
                {
                    foreach (var value in this.values)
                    {
                        key.SetValue(value.Item1, value.Item2, value.Item3);
                    }
                }
                foreach (var subKey in this.subKeys)
                {
                    subKey.Value.Restore(path + "\\" + subKey.Key);
                }
            }
        }
    }
}
