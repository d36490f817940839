using System.IO;
using Dordalor.Client;
using Dordalor.Client.UI.WPF.ViewModel.Common;
using Xunit;

namespace Dordalor.Tests.UI
{
    /// <summary>
    /// Choosing the folders to sync during setup: the space the chosen folders need is weighed
    /// against the free space of the drive they go to.
    /// </summary>
    public class SetupDriveSpaceTests
    {
        /// <summary>
        /// The temp folder's drive is used so the free space is real and above zero on any machine
        /// that runs the tests.
        /// </summary>
        private static SyncPointsSizeOnDriveViewModel ForTempDrive() =>
            new SyncPointsSizeOnDriveViewModel(Path.GetTempPath(), new SpaceInDriveProvider());

        [Fact]
        public void TheChosenFoldersAreWeighedAgainstTheDrivesFreeSpace()
        {
            var space = ForTempDrive();
            long free = space.DriveSpaceAvailableBeforeSelection;
            Assert.True(free > 0);

            // A quarter of the free space: nothing is exceeded, the remainder is free minus that
            // quarter, and the percentage may land anywhere from 24 to 26 to allow for rounding.
            space.SpaceRequired = free / 4;
            Assert.False(space.IsSpaceExceeded);
            Assert.Equal(free - free / 4, space.SpaceRemaining);
            Assert.Equal(0, space.SpaceExceeded);
            Assert.InRange(space.SpaceRequiredPercentage, 24, 26);
            Assert.Contains(" / ", space.DisplayText);

            // 1000 over the free space: the excess is exactly 1000 and the percentage stops at
            // 100.
            space.SpaceRequired = free + 1000;
            Assert.True(space.IsSpaceExceeded);
            Assert.Equal(1000, space.SpaceExceeded);
            Assert.Equal(100, space.SpaceRequiredPercentage);
        }

        [Fact]
        public void ATinyChoiceStillShowsOnThePercentageAndNothingShowsNone()
        {
            var space = ForTempDrive();
            // A required space of 1 must show as 1 percent rather than round down to 0; only 0
            // shows 0.
            space.SpaceRequired = 1;
            Assert.Equal(1, space.SpaceRequiredPercentage);
            space.SpaceRequired = 0;
            Assert.Equal(0, space.SpaceRequiredPercentage);
        }
    }
}
