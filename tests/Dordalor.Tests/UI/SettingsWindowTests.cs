/*
 * Tests the settings window and the windows it opens, each over a SetupRig whose fakes answer
 * calls by member name (On) and record them (CallsTo, Calls). A test sets the fake answers, drives
 * a view model's command or property, then checks the recorded calls, published events and
 * window-close requests. The constructor's stubs give every test the same machine id and email,
 * which the unlink and expired-credentials tests compare against.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Dordalor.Client;
using Dordalor.Client.Bandwidth;
using Dordalor.Client.Exclude;
using Dordalor.Client.OS;
using Dordalor.Client.Rest;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.ViewModel;
using Xunit;
using Messages = Dordalor.Client.UI.WPF.Resources.Messages;
using RegionalOrchestrationLayer = Dordalor.Client.Sync.RegionalOrchestrationLayer;

namespace Dordalor.Tests.UI
{
    /// <summary>
    /// The settings window and the windows it opens: unlinking the computer, the excluded file
    /// types, the bandwidth limits; and the expired-credentials window.
    /// </summary>
    public class SettingsWindowTests
    {
        private readonly SetupRig rig = new SetupRig();
        private readonly Guid machineId = Guid.NewGuid();

        public SettingsWindowTests()
        {
            // Property getters are faked through their accessor names, such as get_MachineId.
            rig.Settings.On("get_MachineId", a => machineId).On("get_Email", a => "ann@example.com");
        }

        [Fact]
        public async Task TheComputerIsUnlinkedOnlyOnceTheUserConfirmedAndTheServiceDeletedIt()
        {
            var confirmed = false;
            var shown = new List<string>();
            var unlinked = new List<InvalidMachineMessage>();
            // The delegate reads the captured variable, so setting confirmed later changes the
            // answer without registering a new handler.
            rig.UILocator.AskConfirmation = (title, message, ok, cancel) => confirmed;
            rig.UILocator.ShowMessageWindow = (message, title, help, ok) => shown.Add(message);
            rig.ServiceLocator.Events.InvalidMachineMessage.Subscribe(rig.UILocator.Fiber, unlinked.Add);
            var settings = new SettingsViewModel(rig.UILocator, rig.ServiceLocator);
            var closed = 0;
            settings.RequestCloseWindow += (sender, e) => closed++;

            // First run: the user declines, so UnlinkAccount must not be called.
            await settings.UnlinkAccountCommand.ExecuteAsync(null);
            Assert.Empty(rig.SyncService.CallsTo("UnlinkAccount"));

            confirmed = true;
            // Second run: confirmed, but the service throws; one message is shown, nothing is
            // published and the window stays open.
            rig.SyncService.On("UnlinkAccount", a => { throw new WebException("offline"); });
            await settings.UnlinkAccountCommand.ExecuteAsync(null);
            Assert.Single(shown);
            Assert.Empty(unlinked);
            Assert.Equal(0, closed);

            // Third run: the service succeeds; the published message carries this machine's id and
            // the window closes once.
            rig.SyncService.On("UnlinkAccount", a => null);
            await settings.UnlinkAccountCommand.ExecuteAsync(null);
            Assert.Equal(machineId, unlinked.Single().Guid);
            Assert.Equal(1, closed);
        }

        [Fact]
        public void FileTypesAreAddedOnceInOrderTheMandatoryOnesStayAndSaveSendsRemovalsBeforeAdditions()
        {
            // A mandatory type with id -1, a removable type with id 4 and a file exclusion with id
            // 7; only the file types appear in the list.
            rig.SyncService.On("GetExclusions", a => new Exclusion[]
            {
                new FileTypeExclusion(rig.ServiceLocator, -1, true, "Thumbs.db"),
                new FileTypeExclusion(rig.ServiceLocator, 4, false, "tmp"),
                new FileExclusion(rig.ServiceLocator, 7, false, "/x/report.doc"),
            });
            var types = new FileTypeExclusionsViewModel(rig.UILocator);
            Assert.Equal(new[] { "Thumbs.db", "tmp" }, types.Exclusions.Select(e => e.Extension));

            // "tar.gz" is refused with the invalid-character message. ".PDF" is then stored as
            // "pdf"; the expected order matches an ordinal comparison, where upper-case 'T' sorts
            // before 'p'.
            Assert.Null(types.Add("tar.gz"));
            Assert.Equal(Messages.FileType_InvalidCharacter, types.ErrorMessage);
            var pdf = types.Add(".PDF");
            Assert.False(types.Error);
            Assert.Equal(new[] { "Thumbs.db", "pdf", "tmp" }, types.Exclusions.Select(e => e.Extension));
            // Adding "pdf" again returns the existing entry and sets the duplicate error; the
            // count stays at 3.
            Assert.Same(pdf, types.Add("pdf"));
            Assert.Equal(Messages.FileType_DuplicateEntryError, types.ErrorMessage);
            Assert.Equal(3, types.Exclusions.Count);

            types.Remove(types.Exclusions.Single(e => e.Mandatory));
            types.Remove(types.Exclusions.Single(e => e.Extension == "tmp"));
            // Both removals leave three entries in Exclusions before Commit.
            Assert.Equal(3, types.Exclusions.Count);
            types.Commit();

            // One RemoveExclusions call: its first argument holds 4 (tmp), its second 7 and -1.
            var removal = rig.SyncService.CallsTo("RemoveExclusions").Single();
            Assert.Equal(new[] { 4 }, ((IEnumerable<int>)removal[0]).ToArray());
            Assert.Equal(new[] { 7, -1 }, ((IEnumerable<int>)removal[1]).ToArray());
            var added = rig.SyncService.CallsTo("Exclude").Single();
            Assert.Equal(ExclusionType.FilesOfSameType, added[0]);
            // The extension goes back to the service with its leading dot.
            Assert.Equal(".pdf", added[1]);
            // Calls keeps the order the calls were made in, so this checks that removals are sent
            // before additions.
            var order = rig.SyncService.Calls.Select(c => c.Key).Where(k => k == "RemoveExclusions" || k == "Exclude");
            Assert.Equal(new[] { "RemoveExclusions", "Exclude" }, order);
        }

        [Fact]
        public void ASaveWhoseRemovalsTheServiceKeepsRefusingIsReportedToTheUser()
        {
            var shown = new List<string>();
            rig.UILocator.ShowMessageWindow = (message, title, help, ok) => shown.Add(title);
            // RemoveExclusions always throws. Commit may call it more than once but never sends
            // Exclude, and it shows one message with the exclude-file-type title.
            rig.SyncService.On("GetExclusions", a => new Exclusion[] { new FileTypeExclusion(rig.ServiceLocator, 4, false, "tmp") })
                .On("RemoveExclusions", a => { throw new WebException("offline"); });
            var types = new FileTypeExclusionsViewModel(rig.UILocator);
            types.Remove(types.Exclusions.Single());
            types.Add("pdf");

            types.Commit();

            Assert.NotEmpty(rig.SyncService.CallsTo("RemoveExclusions"));
            Assert.Empty(rig.SyncService.CallsTo("Exclude"));
            Assert.Equal(new[] { Dordalor.Client.UI.WPF.Resources.TitleMessages.ExcludeFileType_Title }, shown);
        }

        [Fact]
        public void AFileTypeCorrectedAfterAnErrorIsAdded()
        {
            var types = new FileTypeExclusionsViewModel(rig.UILocator);
            types.Extension = "tar.gz";
            Assert.Null(types.Add(types.Extension));
            Assert.True(types.Error);

            types.Extension = "gz";
            Assert.False(types.Error);
            Assert.Equal("gz", types.Add(types.Extension).Extension);
        }

        [Fact]
        public void HidingSyncErrorNotificationsTellsTheEngineSoTheStatusIsShownAgainAtOnce()
        {
            var told = new List<bool>();
            // Subscribing on producer threads runs the handler during Publish, so the assertion
            // can follow directly.
            rig.ServiceLocator.Events.UISettingsChanged.SubscribeOnProducerThreads(e => told.Add(e.HideErrorNotifications));

            new SettingsViewModel(rig.UILocator, rig.ServiceLocator).HideSyncErrorNotifications = true;

            Assert.Equal(new[] { true }, told);
        }

        [Fact]
        public void ADownloadedFileAlertIsNotShownWhileTheUserHidesDownloadNotifications()
        {
            var made = 0;
            rig.UILocator.CreateAlertMessageViewModel = alert => { made++; throw new InvalidOperationException("shown"); };
            rig.UILocator.CreateHighPriorityAlertWindow = alert => { made++; return null; };
            var alerts = new AlertManager();
            alerts.Initialize(rig.UILocator);
            var downloaded = new AlertMessage(AlertType.FileDownloaded, new Dordalor.Client.Cache.SyncPath(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "plan.docx")));

            new SettingsViewModel(rig.UILocator, rig.ServiceLocator).HideDownloadNotifications = true;
            alerts.DisplayAlert(downloaded);
            Assert.Equal(0, made);

            rig.UISettings.Object.HideDownloadNotifications = false;
            Record.Exception(() => alerts.DisplayAlert(downloaded));
            Assert.Equal(1, made);
        }

        [Fact]
        public void TheBandwidthWindowSavesTheUsersLimitsPerNetworkTypeReadsThemBackAndAppliesThemAtOnce()
        {
            // Values are keyed by setting name plus the network-type argument, e.g.
            // "DownloadBytesPerSecond" with Metered gives "DownloadBytesPerSecondMetered". Unset
            // rates read as PositiveInfinity and unset flags as false.
            var stored = new Dictionary<string, object>();
            foreach (var name in new[] { "DownloadBytesPerSecond", "UploadBytesPerSecond", "DownloadLimitEnabled", "UploadLimitEnabled", "PauseOnNetworkType" })
            {
                // Each foreach iteration has its own name variable, so every handler keeps the
                // name it was registered with.
                rig.Settings.On("Set" + name, a => stored[name + a[0]] = a[1])
                    .On("Get" + name, a => stored.TryGetValue(name + a[0], out var value) ? value : name.EndsWith("Second") ? (object)double.PositiveInfinity : false);
            }
            var controller = Fake<Dordalor.Client.Bandwidth.IBandwidthController>.New();
            rig.ServiceLocator.Bandwidth.BandwidthController = controller.Object;
            // The policy shows the unlimited direction as an empty string and the 5 ×
            // MEGABITS_2_BYTES limit as "5".
            rig.SyncService.On("GetBandwidthProfile", a => new BandwidthProfile("office", NetworkType.Private, double.PositiveInfinity, 5 * BandwidthProfile.MEGABITS_2_BYTES));
            var bandwidth = new ManageBandwidthViewModel(rig.UILocator, rig.ServiceLocator);
            Assert.Equal(("5", string.Empty), (bandwidth.PolicyUploadRate, bandwidth.PolicyDownloadRate));
            var closed = 0;
            bandwidth.RequestCloseWindow += (sender, e) => closed++;

            var metered = bandwidth.Networks.Single(n => n.Type == NetworkType.Metered);
            metered.DownloadLimitEnabled = true;
            metered.DownloadRate = "fast";
            // A non-numeric rate is cleared to an empty string by validation.
            bandwidth.ValidateDownloadRate();
            Assert.Equal(string.Empty, metered.DownloadRate);
            metered.DownloadRate = "2";
            metered.PauseSync = true;
            // Saving stores 2 × MEGABITS_2_BYTES and the pause flag under the Metered keys,
            // applies the settings once and closes the window.
            bandwidth.SaveCommand.Execute(null);

            Assert.Equal(2 * BandwidthProfile.MEGABITS_2_BYTES, stored["DownloadBytesPerSecondMetered"]);
            Assert.Equal(true, stored["PauseOnNetworkTypeMetered"]);
            Assert.Single(controller.CallsTo("ApplySettings"));
            Assert.Equal(1, closed);

            // A new view model reads the values back through the fake getters, which shows that
            // the round trip goes through the stored dictionary.
            var reopened = new ManageBandwidthViewModel(rig.UILocator, rig.ServiceLocator).Networks.Single(n => n.Type == NetworkType.Metered);
            Assert.Equal(("2", true, true), (reopened.DownloadRate, reopened.DownloadLimitEnabled, reopened.PauseSync));
            // The Enterprise network offers no pause option.
            Assert.False(bandwidth.Networks.Single(n => n.Type == NetworkType.Enterprise).CanPause);
        }

        [Fact]
        public void ExpiredCredentialsAreRenewedWithThePasswordAndAFailedSignInKeepsTheOldOnes()
        {
            var session = Fake<ISession>.New();
            rig.ServiceLocator.Sync.Session = session.Object;
            // Home layer id 3, which reappears later as PutMachine's first argument.
            rig.SyncService.On("GetHomeRegionalOrchestrationLayer", a => new RegionalOrchestrationLayer(3, "home", null, null, null, true, true));
            rig.Web.On("PutMachine", a => { throw new WebErrorException(HttpStatusCode.Unauthorized); });
            var recover = new RecoverTokenViewModel(rig.ServiceLocator, rig.UILocator) { PasswordDelegate = () => SetupRig.Secure("secret") };
            var mapped = 0;
            recover.MachineMapped += () => mapped++;
            Assert.Equal("ann@example.com", recover.Email);

            // The first sign-in gets 401: the error says the credentials are invalid, nothing is
            // updated, MachineMapped stays silent and the user can try again.
            recover.Login();
            Assert.Equal(Messages.SetupLogin_InvalidCredentials, recover.ErrorMessage);
            Assert.Empty(rig.SyncService.CallsTo("UpdateCredentials"));
            Assert.Equal(0, mapped);
            Assert.True(recover.CanLogin);

            var token = SetupRig.Secure("new-machine-token");
            rig.Web.On("PutMachine", a => new Machine { Id = machineId, Token = token, TokenExpiresInSeconds = 3600 });
            recover.Login();
            var put = rig.Web.CallsTo("PutMachine").Last();
            // PutMachine receives layer 3 at index 0, the stored machine id at index 3 and true at
            // index 6.
            Assert.Equal(3, put[0]);
            Assert.Equal(machineId, put[3]);
            Assert.Equal(true, put[6]);
            // The returned token instance itself is handed on, the session logs in again once,
            // MachineMapped fires once and the error is cleared.
            var credentials = rig.SyncService.CallsTo("UpdateCredentials").Single();
            Assert.Equal(machineId, credentials[0]);
            Assert.Same(token, credentials[1]);
            Assert.Single(session.CallsTo("ReLogin"));
            Assert.Equal(1, mapped);
            Assert.Equal(string.Empty, recover.ErrorMessage);
        }
    }
}
