/*
 * Declares the operating-system layer the sync client relies on. It covers system, computer and
 * user identity, and well-known folders as SyncPath values. It also says which sync point types
 * the platform supports and where they go by default, and it checks file and folder names, expands
 * variables in paths and strings, and supplies shared-folder presentation data.
 */
using System.Collections.Generic;
using Dordalor.Client.Cache;
using Dordalor.Client.Rest;
using Dordalor.Client.Sync;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;

namespace Dordalor.Client {
    public interface IPlatform {
        string SystemName { get; }

        string SystemVersion { get; }

        string PlatformName { get; }
        string ComputerName { get; }
        string UserFullName { get; }
        SyncPath DocumentsPath { get; }
        SyncPath MusicPath { get; }
        SyncPath PicturesPath { get; }
        SyncPath DesktopPath { get; }
        SyncPath FavoritesPath { get; }

        bool IsSupported(SyncPointType syncPointType);
        IEnumerable<SyncPointType> AllSupportedSyncPointTypes { get; }
        SyncPath GetDefaultSyncPointPath(SyncPoint syncPoint);
        SyncPath HardCodedSyncPointLocation { get; }

        bool FileNameValid(string fileName);
        bool IsExcludedFromDirectoryListing(string fileName);
        bool DirectoryNameValid(string directoryName);

        int NumberOfActiveDrives { get; }
        SyncPath UserDirectoryPath { get; }

        string ExpandVariables(string stringToExpand);
        bool IsCurrentUserAdmin();
        SyncPath GetExpandedPath(string pathToExpand);
        /// <summary>
        /// The nullable return leaves room for a path that matches no sync point type.
        /// </summary>
        SyncPointType? GetSyncPointType(SyncPath syncPath);
        /// <summary>
        /// This is the only settable member of the interface, so callers can record whether a
        /// reboot is pending.
        /// </summary>
        bool IsRebootScheduled { get; set; }

        string DefaultFeedbackUrl { get; }

        string RemoveInvalidFilenameCharacters(string fileName);
        byte[] SharedFolderIniFileContent { get; }
        string SharedFolderIconPath { get; }
    }
}
