using System;
using System.IO;
using System.Threading;
using Dordalor.Client;
using Dordalor.Client.Service;
using Dordalor.Client.UI.WPF.UserSettings;
using Microsoft.Win32;
using Xunit;

namespace Dordalor.Tests.Engine
{
    /// <summary>
    /// The engine's start as the program makes it (003 App.Application_Startup): a ServiceLocator,
    /// the user settings, the core Module, then StartupSequence.StartInternalService. Its files go
    /// to a folder of the test's own; its settings are the registry's (Mono's own here), where the
    /// computer is not registered and the service address is this machine's.
    /// </summary>
    public class StartTests : IDisposable
    {
        private readonly string dataFolder = Path.Combine(Path.GetTempPath(), "dordalor-start-" + Guid.NewGuid().ToString("N"));
        private readonly string previousDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

        public StartTests()
        {
            Directory.CreateDirectory(this.dataFolder);
            // LocalApplicationData, where Paths keeps the log and the database, follows XDG_DATA_HOME under Mono.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", this.dataFolder);
            Registry.CurrentUser.DeleteSubKeyTree(RegistrySettings.RELATIVE_REGISTRY_PATH, false);
            Registry.SetValue(RegistrySettings.BASE_REGISTRY_USER_PATH, RegistrySettings.SERVICE_SUBDOMAIN_NAME, "service");
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", this.previousDataHome);
            Registry.CurrentUser.DeleteSubKeyTree(RegistrySettings.RELATIVE_REGISTRY_PATH, false);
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
                serviceLocator.StopLogger();
            }
        }

        private static string ReadShared(string path)
        {
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
