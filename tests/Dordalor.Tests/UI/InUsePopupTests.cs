using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Dordalor.Client;
using Dordalor.Client.Cache;
using Dordalor.Client.InUseNotifications;
using Dordalor.Client.Rest;
using Dordalor.Client.Service;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF;
using Dordalor.Client.UI.WPF.Handlers;
using Dordalor.Client.UI.WPF.Resources;
using Dordalor.Client.UI.WPF.ViewModel;
using Dordalor.Client.UI.WPF.ViewModel.FileLocking;
using Dordalor.Client.UI.WPF.ViewModel.InUse;
using Dordalor.Client.WOPI;
using Retlang.Fibers;
using Xunit;
using FileLock = Dordalor.Client.Cache.FileLock;
using ServiceEvents = Dordalor.Client.Service.Events;

namespace Dordalor.Tests.UI
{
    /// <summary>
    /// The in-use popup and badge of a file open in an Office app, and the lock and unlock they
    /// offer, as 009 builds them over the sync service, the in-use tracker, the cache and the users
    /// service (the test's fakes). Fibers run each action at once.
    /// </summary>
    public class InUsePopupTests
    {
        /// <summary>
        /// Every entry, cache answer and view model in these tests names this one path, so the
        /// popup's path matches the tracker's entries.
        /// </summary>
        private static readonly SyncPath File = new SyncPath(Path.Combine(Path.GetTempPath(), "Team", "plan.docx"));
        /// <summary>
        /// Read once for the class, so entry times and lock times all count from the same instant.
        /// </summary>
        private static readonly DateTime Now = DateTime.UtcNow;
        private readonly Fake<ISyncService> syncService = Fake<ISyncService>.New();
        private readonly Fake<IInUseTracker> tracker = Fake<IInUseTracker>.New();
        private readonly Fake<ISyncDataCache> cache = Fake<ISyncDataCache>.New();
        private readonly Fake<IUsersService> users = Fake<IUsersService>.New();
        private readonly ServiceLocator serviceLocator = new ServiceLocator();
        private UILocator uiLocator;
        /// <summary>
        /// This machine's own entry (here is true), edited at version 4. The popup leaves it out of
        /// its list, but the lock sections are given it.
        /// </summary>
        private readonly FileInUse local = InUse(Guid.NewGuid(), FileInUseStatus.Edited, 0, true, 4);

        static InUsePopupTests()
        {
            // Runs once, before the first instance is built, so the types are in place when Wire
            // makes the UILocator.
            WpfTypesForMono.Install();
        }

        public InUsePopupTests()
        {
            this.Wire();
        }

        /// <summary>
        /// Apart from the constructor, so that WPF's types are found by the time UILocator loads.
        /// </summary>
        private void Wire()
        {
            this.uiLocator = new UILocator();
            // Each request gets a new started fiber, so a badge or popup never shares a fiber with
            // another.
            this.serviceLocator.Threading.CreateNewFiber = _ => Started();
            this.serviceLocator.InUseNotifications.InUseTracker = this.tracker.Object;
            this.serviceLocator.Cache.SyncDataCache = this.cache.Object;
            this.serviceLocator.Sync.UsersService = this.users.Object;
            this.serviceLocator.Sync.SyncPointSet = new SyncPointSet();
            this.serviceLocator.WOPI.WopiStrategy = Fake<IWopiStrategy>.New().Object;
            this.serviceLocator.OS.DateTimeFormatter = new DateTimeFormatter();
            this.uiLocator.Fiber = Started();
            this.uiLocator.Events = new ServiceEvents();
            this.uiLocator.SyncService = this.syncService.Object;
            this.uiLocator.GetSafeUIRefreshInterval = () => TimeSpan.FromSeconds(1);
            // Background work runs inline, so a command has finished by the time Execute returns
            // and the asserts can see its effect.
            this.uiLocator.RunInBackground = action => action();
            this.uiLocator.SystemSettingsManager = new Dordalor.Client.Events.SystemSettingsManager();
            this.uiLocator.SystemLocaleSettingsManager = new Dordalor.Client.Windows.SystemLocaleSettingsManager(this.uiLocator.SystemSettingsManager);
            // As 003's Module makes the popup's lock sections.
            this.uiLocator.CreateLockOwnerContentViewModel = (state, fileInUse, fileLock) => new LockOwnerContentViewModel(this.uiLocator, this.serviceLocator, state, fileInUse, fileLock, FileLockTriggeringAction.UserRequested);
            this.uiLocator.CreateNoLockContentViewModel = (state, fileInUse, remote) => new NoLockContentViewModel(this.uiLocator, state, fileInUse, remote, FileLockTriggeringAction.UserRequested);
        }

        private static IFiber Started()
        {
            var fiber = new StubFiber();
            fiber.Start();
            return fiber;
        }

        /// <summary>
        /// An entry for another machine unless here is set; minutesAgo 40 gives a time 40 minutes
        /// before Now.
        /// </summary>
        private static FileInUse InUse(Guid user, FileInUseStatus status, int minutesAgo, bool here = false, long? version = null) =>
            new FileInUse(File, OfficeAppType.MicrosoftWord, status, here, Guid.NewGuid(), user, Now.AddMinutes(-minutesAgo), version);

        private static User Person(Guid id, string first) =>
            new User { Id = id, FirstName = first, LastName = "Lee", EmailAddress = first.ToLowerInvariant() + "@example.com" };

        [Fact]
        public void ThePopupListsTheOtherMachinesUsersRemoteEditsFirstAndCountsTheRest()
        {
            // The users service never returns stranger, so that entry is named by the generic user
            // label and the hash code in hex.
            Guid ann = Guid.NewGuid(), bob = Guid.NewGuid(), dan = Guid.NewGuid(), stranger = Guid.NewGuid();
            var avatar = new byte[] { 1, 2, 3 };
            // Ann saved the cloud's version 4 and closed; this machine edits the same version, so
            // the file is branched and Ann's entry carries remote edits.
            this.tracker.On("GetFileInUseInformation", a => new[]
            {
                this.local, InUse(dan, FileInUseStatus.Opened, 40), InUse(ann, FileInUseStatus.Closed, 30, version: 4),
                InUse(bob, FileInUseStatus.Opened, 5), InUse(stranger, FileInUseStatus.Edited, 10),
            });
            this.syncService.On("GetInUseState", a => InUseState.Issue);
            this.cache.On("TryGetFile", a =>
            {
                // The out argument is the last parameter, so it is set by counting from the end.
                // Returning true reports that the cache holds the file.
                a[a.Length - 1] = TrackedFile.Construct(1, 0, new SyncPointId(7, 1), File, 11, 4, 4, 10, 10, null, null, null, Now, Now, null, null, Now,
                    null, null, null, default(ActiveState), CantChangeReason.Branched, SyncState.Synchronized, null, null, null, default(Favorite), null, null,
                    null, default(ItemFileAttributes), null, null, null, null, null, null);
                return true;
            });
            this.users.On("GetUsersById", a => new[] { Person(ann, "Ann"), Person(bob, "Bob"), Person(dan, "Dan") });
            // Only Ann has an avatar. The others get none.
            this.users.On("GetAvatars", a => new Dictionary<string, byte[]> { { "ann@example.com", avatar } });

            var popup = new InUsePopupViewModel(this.serviceLocator, this.uiLocator, File);
            // Initialize reads the tracker, the cache and the users service before returning,
            // because the fibers run at once.
            popup.Initialize();

            // This machine's own entry is not listed; of four others the top three show.
            Assert.Equal(new[] { "Ann Lee", "Bob Lee", $"{Messages.InUsePopup_FileInUse_User}-{stranger.GetHashCode():X}" }, popup.Items.Select(i => i.UserName));
            Assert.True(popup.Items[0].HasRemoteEdits);
            Assert.False(popup.Items[1].HasRemoteEdits);
            Assert.Equal(avatar, popup.Items[0].Avatar);
            // Dan, the oldest entry at 40 minutes, is the one left out, so the count of further
            // users is 1.
            Assert.Equal(string.Format(Messages.InUsePopup_MoreUsers, 1), popup.MoreUsersText);
            // An Issue state on this branched file reads as a conflict.
            Assert.Equal(Messages.InUsePopup_Status_Issue_Conflict, popup.Status);
        }

        [Fact]
        public void TheBadgeShowsALockBeforeTheStateAndOtherMachinesInTheCautionColour()
        {
            // The fakes read these locals each time they are called, so changing them before the
            // next Initialize changes what the badge sees.
            var state = InUseState.EditedLocally;
            FileLock held = null;
            this.syncService.On("FindLocalFileInUse", a => this.local)
                .On("GetFileInUseInformation", a => new[] { this.local, InUse(Guid.NewGuid(), FileInUseStatus.Opened, 3) })
                .On("GetInUseState", a => state)
                .On("TryGetCachedFileLock", a => { a[1] = held; return held != null; })
                .On("GetFileLockOrigin", a => FileLockOrigin.OtherUser);
            var badge = new InUseBadgeViewModel(this.uiLocator, this.serviceLocator.Threading.CreateNewFiber, File);

            badge.Initialize();
            // With no lock, another machine's entry makes the colour Caution.
            Assert.Equal((InUseBadgeIcon.Editing, InUseBadgeColor.Caution, Messages.InUsePopup_Status_EditedLocally), (badge.Icon, badge.Color, badge.Status));

            held = new FileLock(Now, Now.AddMinutes(20), Guid.NewGuid(), Guid.NewGuid());
            // The badge reads the service on Initialize, so it is reset to pick up the lock.
            badge.Uninitialize();
            badge.Initialize();
            // A lock takes the icon and status ahead of EditedLocally, whoever holds it.
            Assert.Equal((InUseBadgeIcon.Lock, InUseBadgeColor.Issue, Messages.InUsePopup_Status_FileLocked), (badge.Icon, badge.Color, badge.Status));

            // An issue while this machine edits the file is a conflict.
            held = null;
            state = InUseState.Issue;
            badge.Uninitialize();
            badge.Initialize();
            Assert.Equal((InUseBadgeIcon.Issue, InUseBadgeColor.Alert, Messages.InUsePopup_Status_Issue_Conflict), (badge.Icon, badge.Color, badge.Status));
        }

        [Fact]
        public void ThePopupOffersTheLockOnAnUnlockedFileTheUnlockToTheLocksOwnerAndNothingOnAnotherUsersLock()
        {
            FileLock held = null;
            var origin = FileLockOrigin.MeOnThisDevice;
            this.tracker.On("GetFileInUseInformation", a => new[] { this.local });
            this.syncService.On("TryGetCachedFileLock", a => { a[1] = held; return held != null; })
                .On("GetFileLockOrigin", a => origin)
                .On("CanLockFile", a => CanChangeFileLock.True);
            var popup = new InUsePopupViewModel(this.serviceLocator, this.uiLocator, File);

            popup.Initialize();
            // With no lock, a lockable file open here gets the lock section with the lock enabled.
            Assert.True(Assert.IsType<NoLockContentViewModel>(popup.Content).LockCommand.CanExecute(null));

            held = new FileLock(Now, Now.AddMinutes(20), Guid.NewGuid(), Guid.NewGuid());
            popup.Uninitialize();
            popup.Initialize();
            // A lock held by this device gets the owner's section.
            Assert.IsType<LockOwnerContentViewModel>(popup.Content);

            origin = FileLockOrigin.OtherUser;
            popup.Uninitialize();
            popup.Initialize();
            // Another user's lock gets no section at all.
            Assert.Null(popup.Content);
        }

        [Fact]
        public void TheLockOwnerMayUnlockFromThePopupAndANotSyncedFileSaysWhyItStaysLocked()
        {
            // The owner's unlock goes through this handler, which turns a failed unlock into a
            // DisplayCantUnlockFile message.
            this.uiLocator.UnlockFileHandler = new UnlockFileHandler(this.uiLocator);
            var said = new List<string>();
            // Subscribed on the publishing thread, so the message is recorded with no fiber in
            // between.
            this.uiLocator.Events.DisplayCantUnlockFile.SubscribeOnProducerThreads(said.Add);
            var fileLock = new FileLock(Now, Now.AddMinutes(20), Guid.NewGuid(), Guid.NewGuid());
            this.syncService.On("CanUnlockFile", a => CanChangeFileLock.True);
            this.syncService.On("UnlockFile", a => throw FileLockException.ConstructException(FileLockOperation.UnlockFile, File, CanChangeFileLock.FileNotSynced));

            var owner = new LockOwnerContentViewModel(this.uiLocator, this.serviceLocator, InUseState.EditedLocally, this.local, fileLock, FileLockTriggeringAction.UserRequested);
            owner.Initialize();
            Assert.True(owner.UnlockCommand.CanExecute(null));
            owner.UnlockCommand.Execute(null);

            var unlock = this.syncService.CallsTo("UnlockFile").Single();
            // The service is given the file's original path and the view model's triggering
            // action.
            Assert.Equal(new object[] { File.CalculateOriginalPath(), FileLockTriggeringAction.UserRequested }, unlock);
            // This text comes from the client's resources, not the WPF Messages.
            Assert.Equal(new[] { Dordalor.Client.Resources.Messages.FileUnlock_CantUnlockNotSyncedFile }, said);

            // A lock the service says this device cannot lift offers no unlock.
            this.syncService.On("CanUnlockFile", a => CanChangeFileLock.LockedByOtherDevice);
            var other = new LockOwnerContentViewModel(this.uiLocator, this.serviceLocator, InUseState.EditedLocally, this.local, fileLock, FileLockTriggeringAction.UserRequested);
            other.Initialize();
            Assert.False(other.UnlockCommand.CanExecute(null));
        }

        [Fact]
        public void OnlyAFileOpenOnThisMachineThatMayBeLockedOffersTheLock()
        {
            var lockable = CanChangeFileLock.True;
            this.syncService.On("CanLockFile", a => lockable);

            // The answer from CanLockFile is read when the command is asked, so changing lockable
            // affects the next view model.
            var here = new NoLockContentViewModel(this.uiLocator, InUseState.Synced, this.local, false, FileLockTriggeringAction.UserRequested);
            here.Initialize();
            Assert.True(here.LockCommand.CanExecute(null));

            // With no local entry, the lock is not offered even though the service says the file
            // may be locked.
            var elsewhere = new NoLockContentViewModel(this.uiLocator, InUseState.EditedRemotely, null, true, FileLockTriggeringAction.UserRequested);
            elsewhere.Initialize();
            Assert.False(elsewhere.LockCommand.CanExecute(null));

            lockable = CanChangeFileLock.FileNotSynced;
            var notSynced = new NoLockContentViewModel(this.uiLocator, InUseState.Syncing, this.local, false, FileLockTriggeringAction.UserRequested);
            notSynced.Initialize();
            Assert.False(notSynced.LockCommand.CanExecute(null));
        }

        [Fact]
        public void TheLockDialogLocksForTheChosenIntervalAndALockHeldElsewhereClosesIt()
        {
            // Counts closes, so each Wait below needs its own close. The 10-second bound makes a
            // missing close fail instead of hanging.
            var closed = new System.Threading.SemaphoreSlim(0);
            var path = File.CalculateOriginalPath();
            // The dialog asks for transfer information before it locks. This answer lists no
            // transfer items.
            this.syncService.On("GetTransferInformation", a => new TransferInformation(false, false, false, false, true, true, false, false, false, false, new TransferItem[0], 0, 0, 0, 0, new TransferItem[0], 0, 0, 0, 0, 0, 0, 0, false, false));
            var dialog = new LockFileDialogViewModel(this.uiLocator, path, FileLockTriggeringAction.WinClientShellMenu);
            dialog.CloseRequested += () => closed.Release();
            // The last interval is two hours, as the LockFile call below shows.
            dialog.SelectedInterval = dialog.Intervals.Last();

            dialog.LockFileCommand.Execute(null);
            Assert.True(closed.Wait(TimeSpan.FromSeconds(10)));
            Assert.Equal(new object[] { path, TimeSpan.FromHours(2), FileLockTriggeringAction.WinClientShellMenu }, this.syncService.CallsTo("LockFile").Single());

            // Someone else locked it first: the cached lock closes the dialog without an error.
            this.syncService.On("LockFile", a => throw FileLockException.ConstructException(FileLockOperation.LockFile, File, CanChangeFileLock.LockedByOtherDevice))
                .On("TryGetCachedFileLock", a => { a[1] = new FileLock(Now, Now.AddMinutes(20), Guid.NewGuid(), Guid.NewGuid()); return true; });
            // LockFile now throws, but a cached lock now exists, so the dialog closes as if it had
            // locked and sets no error.
            dialog.LockFileCommand.Execute(null);
            Assert.True(closed.Wait(TimeSpan.FromSeconds(10)));
            Assert.True(string.IsNullOrEmpty(dialog.ErrorMessage));
        }
    }
}
