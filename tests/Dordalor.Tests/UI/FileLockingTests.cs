/*
 * Tests the two dialogs shown for a file whose lock belongs to someone else. Each test builds its
 * view model over a SetupRig whose fake sync service always reports the cached lock as another
 * user's, awaits UpdateLockedInformation, and checks the loading flag and what the dialog offers
 * about the owner. OwnerIs is the only way a test makes the owner lookup succeed; without it the
 * lookup fails.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Dordalor.Client;
using Dordalor.Client.Cache;
using Dordalor.Client.Rest;
using Dordalor.Client.UI.WPF.ViewModel.FileLocking;
using Dordalor.Client.WOPI;
using Xunit;
using FileLock = Dordalor.Client.Cache.FileLock;

namespace Dordalor.Tests.UI
{
    /// <summary>
    /// The dialogs for a file locked by another user: the lock details and the one shown before
    /// opening the file online, with the lock owner looked up through the sync service.
    /// </summary>
    public class FileLockingTests
    {
        private static readonly string FilePath = Path.Combine(Path.GetTempPath(), "Team", "plan.docx");
        private readonly SetupRig rig = new SetupRig();
        /// <summary>
        /// The lock runs from now until twenty minutes ahead, with two fresh GUIDs.
        /// </summary>
        private readonly FileLock otherUsersLock = new FileLock(DateTime.UtcNow, DateTime.UtcNow.AddMinutes(20), Guid.NewGuid(), Guid.NewGuid());

        public FileLockingTests()
        {
            rig.ServiceLocator.OS.DateTimeFormatter = new DateTimeFormatter();
            // TryGetCachedFileLock writes the lock into its out argument (a[1]) and returns true,
            // so every dialog finds the same lock.
            rig.SyncService.On("GetFileLockOrigin", a => FileLockOrigin.OtherUser)
                .On("TryGetCachedFileLock", a => { a[1] = otherUsersLock; return true; });
        }

        /// <summary>
        /// Makes the path resolve to sync point 3 "Team" and fills TryGetUserById's out argument
        /// (a[2]) with the given owner; tests that skip this leave GetSyncPointForPath unanswered.
        /// </summary>
        private void OwnerIs(User owner) =>
            rig.SyncService.On("GetSyncPointForPath", a => SetupRig.Folder(3, "Team"))
                .On("TryGetUserById", a => { a[2] = owner; return true; });

        [Fact]
        public async Task TheLockDetailsOfAnOwnerNotFoundStopLoadingAndOfferNoEmail()
        {
            // The file lies in no sync point, so the owner cannot be looked up.
            var details = new NonOwnerFileLockDetailsViewModel(rig.UILocator, rig.ServiceLocator, FilePath, otherUsersLock);

            await details.UpdateLockedInformation();

            // A failed lookup must still clear the loading flag.
            Assert.False(details.AreUserDetailsBeingRetrieved);
            Assert.False(details.OpenDefaultEmailAppCommand.CanExecute(null));
        }

        [Fact]
        public async Task TheLockDetailsOfferTheEmailOnceTheOwnerIsFound()
        {
            OwnerIs(new User { FirstName = "Ann", LastName = "Lee", EmailAddress = "ann@example.com" });
            var details = new NonOwnerFileLockDetailsViewModel(rig.UILocator, rig.ServiceLocator, FilePath, otherUsersLock);
            var changed = 0;
            // Counts the notifications, so the test shows the command told the view when the owner
            // arrived.
            details.OpenDefaultEmailAppCommand.CanExecuteChanged += (s, e) => changed++;

            await details.UpdateLockedInformation();

            Assert.NotEqual(0, changed);
            Assert.True(details.OpenDefaultEmailAppCommand.CanExecute(null));
        }

        [Fact]
        public async Task OpeningALockedFileOnlineStopsLoadingWhenTheOwnerHasNoName()
        {
            // An owner with an email but no first or last name.
            OwnerIs(new User { EmailAddress = "ann@example.com" });
            var dialog = new OpeningLockedFileInOfficeOnlineViewModel(rig.UILocator, rig.ServiceLocator, FilePath, WopiOpenFileAction.OpenRightClickSubMenu);

            await dialog.UpdateLockedInformation();

            Assert.False(dialog.AreUserDetailsBeingRetrieved);
            Assert.Equal("ann@example.com", dialog.LockOwnerEmail);
        }
    }
}
