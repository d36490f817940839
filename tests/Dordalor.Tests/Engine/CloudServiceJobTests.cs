using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Dordalor.Client;
using FileLockTriggeringAction = Dordalor.Client.Rest.FileLockTriggeringAction;
using Machine = Dordalor.Client.Rest.Machine;
using Dordalor.Client.Service;
using Dordalor.Client.UI.WPF.UserSettings;
using Dordalor.CloudService;
using Microsoft.Win32;
using Xunit;

namespace Dordalor.Tests.Engine
{
    /// <summary>
    /// The sync jobs end to end: the engine started as the program starts it (core Module,
    /// StartupSequence), registered and signed in as the setup window does it, against the cloud
    /// service's stand-in (stubs/CloudService) serving a folder of the test's own on a free
    /// loopback port, found through the GlobalOrchestrationLayerUrl setting.
    /// </summary>
    [Collection("Registry")]
    public partial class CloudServiceJobTests : IDisposable
    {
        /// <summary>
        /// Each wait in these tests, and the credential update, may take this long before the test
        /// fails. That leaves room for many of the one-second scans and the service's round trips.
        /// </summary>
        private static readonly TimeSpan Patience = TimeSpan.FromSeconds(40);
        /// <summary>
        /// A fresh GUID-named folder per test instance keeps runs from sharing files. Dispose
        /// deletes it with everything under it.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "dordalor-jobs-" + Guid.NewGuid().ToString("N"));
        private readonly MachineSettings machineSettings;
        private readonly CloudService.CloudService service;
        private readonly ServiceLocator serviceLocator;
        private readonly ISyncService syncService;

        public CloudServiceJobTests()
        {
            // This subfolder of the service's folder is the sync point "Team" that MapTeam waits
            // for and maps. Cloud() writes into it.
            Directory.CreateDirectory(Path.Combine(root, "cloud", "Team"));
            service = new CloudService.CloudService(Path.Combine(root, "cloud"));
            machineSettings = new MachineSettings(Path.Combine(root, "data"));
            // These settings are written before the engine is built and started, so it reads them
            // at start. BaseUrl sends the engine to the service's loopback port.
            Registry.SetValue(RegistrySettings.BASE_REGISTRY_USER_PATH, RegistrySettings.GLOBAL_ORCHESTRATION_LAYER_URL_NAME, service.BaseUrl);
            // Mapped folders go under root, so Dispose removes them too.
            Registry.SetValue(RegistrySettings.BASE_REGISTRY_USER_PATH, RegistrySettings.ROOT_SYNC_POINT_FOLDER_NAME, Path.Combine(root, "Dordalor"));
            // Local changes are found by the full scan, every second here.
            Registry.SetValue(RegistrySettings.BASE_REGISTRY_USER_PATH, RegistrySettings.FILE_SYSTEM_SCAN_INTERVAL_NAME, 1, RegistryValueKind.DWord);

            serviceLocator = new ServiceLocator();
            serviceLocator.Settings.UserSettings = new UserXmlSettings();
            new Module().Load(serviceLocator);
            // Paths here start with '/', which the drive check takes for a network share.
            serviceLocator.Settings.RegistrySettings.AllowExternalDrives = true;
            // SyncService is read only after StartInternalService has run.
            var startup = new StartupSequence(serviceLocator);
            startup.StartInternalService();
            syncService = startup.SyncService;
        }

        public void Dispose()
        {
            // The engine stops before the service it talks to is disposed, and both stop before
            // the folder they write in is deleted.
            StartTests.StopEngine(serviceLocator);
            service.Dispose();
            machineSettings.Dispose();
            try
            {
                Directory.Delete(root, true);
            }
            catch (IOException)
            {
                // The engine may still be writing its log there.
            }
        }

        /// <summary>
        /// Polls every 100 ms until done returns true, and fails the test once Patience has run
        /// out. If done is already true, it returns after a single check.
        /// </summary>
        private static void WaitFor(Func<bool> done, string what)
        {
            var deadline = DateTime.UtcNow + Patience;
            while (!done())
            {
                Assert.True(DateTime.UtcNow < deadline, "Timed out waiting: " + what);
                Thread.Sleep(100);
            }
        }

        /// <summary>Signs in and registers this computer as the setup window does (009 SetupViewModel).</summary>
        private Machine Register(string machineName = "Ann's PC")
        {
            // The steps follow the setup window's order: load the layers for the account, take the
            // home layer, get a token, post the machine, then hand its id and token to the engine.
            syncService.LoadRegionalOrchestrationLayersDuringInstallation("ann@example.com");
            var home = syncService.GetHomeRegionalOrchestrationLayer();
            var client = serviceLocator.Sync.WebServicesClient;
            var token = client.GetTokens(home.Id, "ann@example.com", "secret".ConvertStringToSecureString(), null, null).Single();
            var registered = client.PostMachines(token.Id, home.Id, new[] { new Machine { Name = machineName } }, null).Single();
            // UpdateCredentials runs on a pool thread so that a hang fails the test after Patience
            // instead of blocking it. DateTime.MaxValue gives credentials with no expiry.
            var credentials = Task.Run(() => syncService.UpdateCredentials(registered.Id, registered.Token, DateTime.MaxValue));
            Assert.True(credentials.Wait(Patience), "the sync points were not ready");
            // Later steps need a connected session (CompanyPolicy, the sync point list), and
            // registering alone does not wait for one.
            WaitFor(() => serviceLocator.Sync.Session.Connected, "the session");
            return registered;
        }

        /// <summary>Registers and maps the service's sync point "Team" at a folder here.</summary>
        private string MapTeam()
        {
            Register();
            // The list arrives asynchronously after sign-in. Single would throw if "Team" were not
            // there yet.
            WaitFor(() => syncService.GetSyncPoints().Any(sp => sp.Name == "Team"), "the sync point list");
            var team = syncService.GetSyncPoints().Single(sp => sp.Name == "Team");
            var local = Path.Combine(root, "Team");
            syncService.Map(team.Id, local);
            // Map returns before the local folder exists.
            WaitFor(() => Directory.Exists(local), "the mapped folder");
            return local;
        }

        /// <summary>
        /// Joins the parts under the service's Team folder, in order. Cloud("Reports", "q1.txt")
        /// gives root/cloud/Team/Reports/q1.txt.
        /// </summary>
        private string Cloud(params string[] parts) => Path.Combine(new[] { root, "cloud", "Team" }.Concat(parts).ToArray());

        [Fact]
        public void TheComputerIsRegisteredSignsInAndListsTheSyncPoints()
        {
            var machine = Register();

            // The service keeps the name exactly as it was posted.
            Assert.Equal("Ann's PC", service.Store.State.Machines.Single().Name);
            Assert.Equal(machine.Id, serviceLocator.Settings.RegistrySettings.MachineId);
            WaitFor(() => syncService.GetSyncPoints().Any(sp => sp.Name == "Team"), "the sync point list");
            Assert.NotNull(serviceLocator.Sync.Session.CompanyPolicy);

            // A second computer of the same name is refused.
            var home = syncService.GetHomeRegionalOrchestrationLayer();
            // Takes a fresh token, so the only thing that differs from the first registration is
            // the name already being taken.
            var token = serviceLocator.Sync.WebServicesClient.GetTokens(home.Id, "ann@example.com", "secret".ConvertStringToSecureString(), null, null).Single();
            var taken = Assert.Throws<WebErrorException>(() =>
                serviceLocator.Sync.WebServicesClient.PostMachines(token.Id, home.Id, new[] { new Machine { Name = "Ann's PC" } }, null));
            Assert.Equal(HttpStatusCode.Conflict, taken.StatusCode);
        }

        [Fact]
        public void FilesAndFoldersPutInTheServicesFolderArriveAndFollowItsChangeRenameAndDelete()
        {
            var local = MapTeam();

            File.WriteAllText(Cloud("plan.txt"), "the plan");
            Directory.CreateDirectory(Cloud("Reports"));
            File.WriteAllText(Cloud("Reports", "q1.txt"), "first quarter");

            WaitFor(() => File.Exists(Path.Combine(local, "plan.txt")) && File.Exists(Path.Combine(local, "Reports", "q1.txt")), "the download");
            Assert.Equal("the plan", File.ReadAllText(Path.Combine(local, "plan.txt")));
            Assert.Equal("first quarter", File.ReadAllText(Path.Combine(local, "Reports", "q1.txt")));

            File.WriteAllText(Cloud("Reports", "q1.txt"), "first quarter, revised");
            // The download of the change deletes the file before it moves its .part in its place.
            WaitFor(() => { try { return File.ReadAllText(Path.Combine(local, "Reports", "q1.txt")) == "first quarter, revised"; } catch (FileNotFoundException) { return false; } },
                "the changed file");

            // The file and the folder are renamed on the service side only. The local copies must
            // follow.
            File.Move(Cloud("plan.txt"), Cloud("plan-v2.txt"));
            Directory.Move(Cloud("Reports"), Cloud("Reports 2026"));

            // The old name has to be gone as well. A rename seen as an add alone would still make
            // the new name appear.
            WaitFor(() => File.Exists(Path.Combine(local, "plan-v2.txt")) && !File.Exists(Path.Combine(local, "plan.txt")), "the rename");
            WaitFor(() => File.Exists(Path.Combine(local, "Reports 2026", "q1.txt")) && !Directory.Exists(Path.Combine(local, "Reports")), "the folder's rename");

            File.Delete(Cloud("Reports 2026", "q1.txt"));
            WaitFor(() => !File.Exists(Path.Combine(local, "Reports 2026", "q1.txt")), "the delete");
        }

        [Fact]
        public void FilesTheServicesFolderHoldsWhenItIsMappedArrive()
        {
            // The files are there before mapping, so they arrive through the first listing, not
            // through change notices.
            File.WriteAllText(Cloud("plan.txt"), "the plan");
            Directory.CreateDirectory(Cloud("Reports"));
            File.WriteAllText(Cloud("Reports", "q1.txt"), "first quarter");

            var local = MapTeam();

            WaitFor(() => File.Exists(Path.Combine(local, "plan.txt")) && File.Exists(Path.Combine(local, "Reports", "q1.txt")), "the download");
            Assert.Equal("first quarter", File.ReadAllText(Path.Combine(local, "Reports", "q1.txt")));
        }

        [Fact]
        public void AFileIsLockedOnTheServiceForThisComputerAndReleased()
        {
            var local = MapTeam();
            File.WriteAllText(Cloud("budget.xlsx"), "numbers");
            var path = Path.Combine(local, "budget.xlsx");
            // The file can be locked only once it is downloaded and in sync.
            WaitFor(() => syncService.CanLockFile(path) == Dordalor.Client.Sync.CanChangeFileLock.True, "the file to be in sync");
            // This same record object is read again after the lock and the unlock, so the
            // assertions see the store's changes to it.
            var onService = service.Store.State.Items.Single(i => i.Active && i.Name == "budget.xlsx");

            var fileLock = syncService.LockFile(path, TimeSpan.FromMinutes(5), FileLockTriggeringAction.UserRequested);

            Assert.Equal(serviceLocator.Settings.RegistrySettings.MachineId, onService.LockDevice);
            // The client's expiry and the service's expiry agree within a second.
            Assert.Equal(onService.LockExpires, fileLock.ExpiresAtUtc, TimeSpan.FromSeconds(1));
            Assert.True(onService.LockExpires > DateTime.UtcNow);

            WaitFor(() => syncService.CanUnlockFile(path) == Dordalor.Client.Sync.CanChangeFileLock.True, "the lock to be released");
            syncService.UnlockFile(path, FileLockTriggeringAction.UserRequested);

            // Unlocking moves the service's expiry into the past, and the file can be locked
            // again.
            Assert.True(onService.LockExpires < DateTime.UtcNow);
            Assert.Equal(Dordalor.Client.Sync.CanChangeFileLock.True, syncService.CanLockFile(path));
        }

        [Fact]
        public void ANewLocalFolderWithItsFileArrivesInTheServicesFolderAndALocalDeleteRemovesTheFile()
        {
            // New and changed files alone: CloudServiceJobTests.Upload.
            var local = MapTeam();

            Directory.CreateDirectory(Path.Combine(local, "Drafts"));
            File.WriteAllText(Path.Combine(local, "Drafts", "draft.txt"), "a draft");

            WaitFor(() => File.Exists(Cloud("Drafts", "draft.txt")), "the upload");
            Assert.Equal("a draft", File.ReadAllText(Cloud("Drafts", "draft.txt")));

            File.Delete(Path.Combine(local, "Drafts", "draft.txt"));
            WaitFor(() => !File.Exists(Cloud("Drafts", "draft.txt")), "the delete");
        }

        [Fact]
        public void AFileDeletedHereBeforeItsUploadIsRecordedIsDeletedInTheCloud()
        {
            var local = MapTeam();
            var draft = Path.Combine(local, "draft.txt");
            var team = serviceLocator.Sync.SyncPointSet.Single(sp => sp.Name == "Team");
            var deleted = false;
            // Deleted once the service holds its content, and found gone by a scan, before the upload's result is recorded.
            serviceLocator.Upload.UploadRequestAdapter = new WatchedUploads(serviceLocator.Upload.UploadRequestAdapter, "draft.txt", () =>
            {
                File.Delete(draft);
                // Blocks the upload until a scan has dropped the file's record. The upload's
                // result then comes back for a file the cache no longer tracks.
                WaitFor(() => !serviceLocator.Cache.SyncDataCache.TryGetFile(team.SyncPath.Append("draft.txt"), out _), "the scan");
                deleted = true;
            });

            File.WriteAllText(draft, "a draft");

            // deleted is set on the upload's thread and polled on this one.
            WaitFor(() => Volatile.Read(ref deleted), "the upload");
            // The content already reached the service, so the cloud copy must now be deleted as
            // well.
            WaitFor(() => !File.Exists(Cloud("draft.txt")), "the delete");
            Assert.False(File.Exists(draft));
        }
    }
}
