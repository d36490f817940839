using Dordalor.Client.Cache;

namespace Dordalor.Client.Sync
{
    /// <summary>
    /// Used to get drive information, placing placing in this interface allows for easier error handling.
    /// <para />
    /// NOTE: Networked drives, like mapped Samba file systems use System.IO accessors (and therefore we have custom handling).
    /// This interface is implemented differently on real Macs.
    /// </summary>
    public interface IExternalMappedDriveChecker
    {
        DriveTypes CheckDriveType(SyncPath syncPath);
        /// <summary>
        /// Takes a plain string path, for callers that have only a System.IO path and not a
        /// SyncPath.
        /// </summary>
        DriveTypes CheckIODriveType(string path);
    }
}
