using System.Diagnostics.CodeAnalysis;
using Dordalor.Client.Cache;
using Dordalor.Client.CrossPlatform.Extensions;
using Dordalor.Client.IO;
using Dordalor.Client.Scan;
using Dordalor.Client.Sync;
using Dordalor.Client.Windows.LongPath;

namespace Dordalor.Client.Windows.Scan
{
    /// <summary>
    /// Scan strategy for Windows.
    /// </summary>
    public class ScanStrategy : global::Dordalor.Client.Scan.ScanStrategy
    {
        /// <summary>
        /// Windows directory max length limit.
        /// </summary>
        public static int WINDOWS_DIRECTORY_PATH_MAX_LENGTH = 248;

        /// <summary>
        /// Windows file path max length limit.
        /// </summary>
        public static int WINDOWS_FILE_PATH_MAX_LENGTH = 260;

        /// <summary>
        /// Determines whether this instance [can add the specified sync point file path].
        /// </summary>
        /// <param name="syncPoint">The sync point.</param>
        /// <param name="syncPath">The file path.</param>
        /// <returns>
        /// 	<c>true</c> if this instance [can add the specified sync point file path]; otherwise, <c>false</c>.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public override CanAddFile CanAddFile(SyncPoint syncPoint, SyncPath syncPath, out IFileAdapter fileAdapter,
                                              out CantChangeReason? cantChangeReason,
                                              out string cantSyncWithCloudReason)
        {
            // The base rules decide first. This override can only downgrade a native add to
            // unsyncable, never allow more.
            var result = base.CanAddFile(syncPoint, syncPath, out fileAdapter, out cantChangeReason,
                                         out cantSyncWithCloudReason);

            // Only files the base would add natively are length-checked. Other results pass
            // through unchanged.
            if (result == global::Dordalor.Client.Scan.CanAddFile.NativelyToAdapter)
            {
                // The parent directory must fit the directory limit and the whole path the file limit
                if (syncPath.ParentSyncPath.Length > WINDOWS_DIRECTORY_PATH_MAX_LENGTH
                    || syncPath.Length > WINDOWS_FILE_PATH_MAX_LENGTH)
                {
                    // A 250-character parent fails the 248 directory limit even when the full path
                    // is within 260.
                    cantSyncWithCloudReason = "File path is too long";
                    cantChangeReason = CantChangeReason.NameOrPathTooLong;
                    // The file is still tracked, but as unsyncable, with the reason set for
                    // display.
                    return global::Dordalor.Client.Scan.CanAddFile.NativelyAsUnsyncable;
                }
            }

            return result;
        }
    }
}
