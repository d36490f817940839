using Dordalor.Client.Service;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF;
using Xunit;

namespace Dordalor.Tests.UI
{
    /// <summary>
    /// The state the status window and the tray icon show (Extensions.GetState): the first
    /// condition in priority order wins, errors only when nothing else is going on.
    /// </summary>
    public class SyncStateTests
    {
        /// <summary>
        /// The arguments follow the constructor's order. The flags not named here stay false.
        /// </summary>
        private static TransferInformation Info(bool paused = false, bool connected = true, bool started = true, bool diskFull = false,
            bool uploading = false, int toDownload = 0, bool scanning = false, bool uploadErrors = false, bool downloadErrors = false) =>
            new TransferInformation(paused, scanning, false, false, connected, started, false, false, diskFull, false,
                new TransferItem[0], toDownload, 0, 0, 0,
                uploading ? new[] { new TransferItem("report.docx", 10, 5, new SyncPointId()) } : new TransferItem[0], 0, 0, 0, 0,
                0, 0, 0, uploadErrors, downloadErrors);

        [Fact]
        public void TheFirstMatchingConditionGivesTheStateShown()
        {
            // Each line sets the condition under test together with one ranked below it. A change
            // in the priority order makes that line fail.
            Assert.Equal(SynchronizationState.Paused, Info(paused: true, connected: false).GetState());
            Assert.Equal(SynchronizationState.Offline, Info(connected: false, started: false).GetState());
            Assert.Equal(SynchronizationState.DiskFull, Info(diskFull: true, uploading: true).GetState());
            Assert.Equal(SynchronizationState.Syncing, Info(uploading: true, uploadErrors: true).GetState());
            // Scanning outranks download errors: errors show only when nothing else is going on.
            Assert.Equal(SynchronizationState.Working, Info(scanning: true, downloadErrors: true).GetState());
            Assert.Equal(SynchronizationState.Synced, Info().GetState());
        }

        [Fact]
        public void DownloadsWaitingBehindErrorsShowTheErrorNotSyncing()
        {
            Assert.Equal(SynchronizationState.Syncing, Info(toDownload: 3).GetState());
            // Pending downloads count as syncing only while there are no download errors.
            Assert.Equal(SynchronizationState.SyncError, Info(toDownload: 3, downloadErrors: true).GetState());
            Assert.Equal(SynchronizationState.SyncError, Info(uploadErrors: true).GetState());
        }
    }
}
