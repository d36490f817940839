/*
 * Shared flags coordinating transactions and crash-recovery scans; only the full-rescan
 * requirement is read-only here.
 */
namespace Dordalor.Client.Windows.WebDrive
{
    public interface IDistributedTransactionService
    {
        bool IsWebDriveTransactionRunning { get; set; }
        bool IsWebDriveFullRescanAfterCrashRequired { get; }
        bool IsWebDriveFullScanningAfterCrashRunning { get; set; }
        bool IsScanningForMissedItemsRequired { get; set; }
    }
}
