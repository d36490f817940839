/*
 * Turns an alert kind, an optional sync path and a list of string arguments into what a
 * notification shows: a priority, a body message and a title. Message and Title each use a switch
 * to map the kind to a format string from the Notifications resources, then fill it from the
 * arguments with string.Format. Two kinds first fold the sync path's original name into the
 * format, and a group of file-level kinds use that name directly as their title. The fields are
 * set once by the constructors, which all chain into the first one. Equality and hashing rest on
 * the kind, path and arguments, and two range checks over AlertType's declared order classify
 * kinds as download or upload errors.
 */
namespace Dordalor.Client
{
    using System;

    using Dordalor.Client;
    using Dordalor.Client.Cache;

    using Resources;

    /// <summary>
    /// Priority, Message and Title are virtual, so a subclass can replace the ranking or text for
    /// some kinds and still reuse the constructors, equality and the error-range checks defined
    /// here.
    /// </summary>
    public class AlertMessage
    {
        /// <summary>
        /// The alert kind. It drives every switch below, Equals, GetHashCode and both error-range
        /// checks.
        /// </summary>
        private readonly AlertType type;

        /// <summary>
        /// May be null, because the two constructors that take no sync path pass null. Message and
        /// Title test it before reading OriginalName: Message then leaves the format unfolded, and
        /// Title falls back to the default title.
        /// </summary>
        private readonly SyncPath syncPath;

        /// <summary>
        /// Holds the caller's array itself, not a copy, so later writes to it, by the caller or
        /// through Arguments, change what Message, Title and Equals see. Its strings fill the {0},
        /// {1}, ... items of the chosen format in order.
        /// </summary>
        private readonly string[] arguments;

        /// <summary>
        /// Every other overload chains here. Through params, new AlertMessage(type, path, "a", "b")
        /// stores {"a", "b"}, and passing no extra strings stores an empty array, not null.
        /// </summary>
        public AlertMessage(AlertType type, SyncPath syncPath, params string[] arguments)
        {
            this.type = type;
            this.syncPath = syncPath;
            this.arguments = arguments;
        }

        /// <summary>
        /// For alerts not tied to a sync path. For the two kinds that fold in the path name,
        /// Message then keeps the raw resource, so their {0} is filled from arguments[0] instead.
        /// </summary>
        public AlertMessage(AlertType type, params string[] arguments)
            : this(type, null, arguments)
        {
        }

        /// <summary>
        /// Passes an explicit empty array, so formatting has no items to insert. A resource for
        /// this kind that contains {0} would make string.Format throw FormatException.
        /// </summary>
        public AlertMessage(AlertType type)
            : this(type, null, new string[] { })
        {
        }

        /// <summary>
        /// Derives the single argument from the path, so a format's {0} receives
        /// syncPath.CalculateOriginalPath(). The file-level kinds in Title show
        /// syncPath.OriginalName instead.
        /// </summary>
        public AlertMessage(AlertType type, SyncPath syncPath)
            : this(type, syncPath, new string[] { syncPath.CalculateOriginalPath() })
        {
        }

        public virtual AlertPriority Priority
        {
            get
            {
                // Only the kinds listed here rank High. Every other kind falls to Low through the
                // default branch, including any member later added to AlertType.
                switch (this.type)
                {
                    case AlertType.CantSyncLocation:
                    case AlertType.CouldNotMap:
                    case AlertType.UnmapDueToNotFound:
                    case AlertType.UserAccountDisabled:
                    case AlertType.UserAccountExpired:
                    case AlertType.ShellIntegrationDisabled:
					case AlertType.GenericError:
                    case AlertType.ErrorLaunchingUrl:
                    case AlertType.BadMachineName:
                    case AlertType.CantRestristSyncpointDirPermissions:
                    case AlertType.DiskFull:
                    case AlertType.DriveInstallationProblem:
                    case AlertType.DrivePathConflict:
                    case AlertType.DriveUnexpectedError:
                    case AlertType.DriveCantCreateSyncPointDueToOffline:
                    case AlertType.DriveCantRenameSyncPointDueToOffline:
                    case AlertType.DriveCantListDirectoryContentsDueToOffline:
                    case AlertType.DriveCantListDirectoryContentsDueToServerError:
                        return AlertPriority.High;

                    default:
                        return AlertPriority.Low;
                }
            }
        }

        public AlertType Type
        {
            get { return this.type; }
        }


        public SyncPath SyncPath
        {
            get { return this.syncPath; }
        }

        public string[] Arguments
        {
            get { return this.arguments; }
        }

        /// <summary>
        /// Builds the body text in two steps: choose the resource format for the kind, then format
        /// it with the arguments. A kind with no case throws ArgumentOutOfRangeException, so every
        /// AlertType that can reach Message or ToString needs a case here.
        /// </summary>
        public virtual string Message
        {
            get
            {
                string messageFormat;
                // Most cases are plain lookups. FolderHasItemsWithInvalidPath and
                // FileTooLargeForDrive fold in the path name first, and FileOpenInApplication
                // chooses between two formats by its first argument.
                switch (this.type)
                {
                    case AlertType.FileDownloaded:
                        messageFormat = Dordalor.Client.Resources.Notifications.FileDownloadedMessageFormat;
                        break;
                    case AlertType.DownloadingCompleted:
                        messageFormat = Dordalor.Client.Resources.Notifications.DownloadingCompletedMessageFormat;
                        break;
                    case AlertType.FilenameTooLong:
                        messageFormat = Dordalor.Client.Resources.Notifications.FilenameTooLongMessageFormat;
                        break;
                    case AlertType.FilenameNotSupported:
                        messageFormat = Dordalor.Client.Resources.Notifications.FilenameNotSupportedMessageFormat;
                        break;
                    case AlertType.FolderHasItemsWithInvalidPath:
                        messageFormat = Dordalor.Client.Resources.Notifications.FolderHasItemsWithInvalidPathMessageFormat;
                        // NOTE: this is a special case where we need to use the synpoint name as an argument in searching. 
                        if (null != syncPath)
                        {
                            // The result is formatted a second time below with the arguments, so
                            // the resource may only use {0} here. Any item meant for the second
                            // pass must be escaped as {{1}}, or this call throws FormatException.
                            // Any brace inside OriginalName is doubled so that it survives the
                            // second pass as literal text.
                            messageFormat = string.Format(messageFormat, syncPath.OriginalName.Replace("{", "{{").Replace("}", "}}"));
                        }
                        break;
                    case AlertType.SyncPointCreated:
                        messageFormat = Dordalor.Client.Resources.Notifications.SyncPointCreatedMessageFormat;
                        break;
                    case AlertType.UserAccountDisabled:
                        messageFormat = Dordalor.Client.Resources.Notifications.UserAccountDisabledMessageFormat;
                        break;
                    case AlertType.UserAccountExpired:
                        messageFormat = Dordalor.Client.Resources.Notifications.UserAccountExpiredMessageFormat;
                        break;
                    case AlertType.NetworkConnectivityError:
                        messageFormat = Dordalor.Client.Resources.Notifications.NetworkConnectivityErrorMessageFormat;
                        break;
                    case AlertType.CantUploadBecauseOverQuota:
                        messageFormat = Dordalor.Client.Resources.Notifications.CantUploadBecauseOverQuotaMessageFormat;
                        break;
                    case AlertType.ShellIntegrationDisabled:
                        messageFormat = Dordalor.Client.Resources.Notifications.ShellIntegrationDisabledMessageFormat;
                        break;
                    case AlertType.UnmapDueToNotFound:
                        messageFormat = Dordalor.Client.Resources.Notifications.UnmapDueToNotFoundMessageFormat;
                        break;
                    case AlertType.PathAlreadyMapped:
                        messageFormat = Dordalor.Client.Resources.Notifications.PathAlreadyMappedMessageFormat;
                        break;
                    case AlertType.CouldNotMap:
                        messageFormat = Dordalor.Client.Resources.Notifications.CouldNotMapMessageFormat;
                        break;
                    case AlertType.CreateSyncPointFailed:
                        messageFormat = Dordalor.Client.Resources.Notifications.CreateSyncPointFailedMessageFormat;
                        break;
                    case AlertType.ShareExcludedFolder:
                        messageFormat = Dordalor.Client.Resources.Notifications.ShareExcludedFolderMessageFormat;
                        break;
                    case AlertType.CantSyncLocation:
                        messageFormat = Dordalor.Client.Resources.Notifications.CantSyncLocationMessageFormat;
                        break;
                    case AlertType.SyncPointMapped:
                        messageFormat = Dordalor.Client.Resources.Notifications.SyncPointMappedMessageFormat;
                        break;
                    case AlertType.SyncPointUnmapped:
                        messageFormat = Dordalor.Client.Resources.Notifications.SyncPointUnmappedMessageFormat;
                        break;
                    case AlertType.SyncPointDeleted:
                        messageFormat = Dordalor.Client.Resources.Notifications.SyncPointDeletedMessageFormat;
                        break;
                    case AlertType.GenericError:
                        messageFormat = Dordalor.Client.Resources.Notifications.GenericErrorMessageFormat;
                        break;
                    case AlertType.ErrorLaunchingUrl:
                        messageFormat = Dordalor.Client.Resources.Notifications.ErrorLaunchingUrlMessageFormat;
                        break;
                    case AlertType.BadMachineName:
                        messageFormat = Dordalor.Client.Resources.Notifications.BadMachineNameMessageFormat;
                        break;
                    case AlertType.FileTooLargeForQuota:
                        messageFormat = Dordalor.Client.Resources.Notifications.FileTooLargeForQuotaMessageFormat;
                        break;
                    case AlertType.DiskFull:
                        messageFormat = Dordalor.Client.Resources.Notifications.DiskSpaceFullMessageFormat;
                        break;
                    case AlertType.DiskSpaceLow:
                        messageFormat = Dordalor.Client.Resources.Notifications.DiskSpaceLowMessageFormat;
                        break;
                    case AlertType.FileTooLargeForDrive:
                        messageFormat = Dordalor.Client.Resources.Notifications.FileTooLargeForDriveMessageFormat;
                        // NOTE: here we need to provide explicit arguments, because it could be a folder and not
                        // only a file. Hence, we can't generalize it as a SyncItem. 
                        if (null != syncPath)
                        {
                            // Same two-pass scheme as FolderHasItemsWithInvalidPath. For an
                            // OriginalName of a{b}, the escape gives a{{b}}, which the first
                            // string.Format inserts as literal text. The final pass then reduces
                            // {{ and }}, so the message shows a{b}.
                            messageFormat = string.Format(messageFormat, syncPath.OriginalName.Replace("{", "{{").Replace("}", "}}"));
                        }
                        break;
                    case AlertType.CantOverwriteReadOnlyFile:
                        messageFormat = Dordalor.Client.Resources.Notifications.CantOverwriteReadOnlyFileMessageFormat;
                        break;
                    case AlertType.CantOverwriteTempFile:
                        messageFormat = Dordalor.Client.Resources.Notifications.CantOverwriteTempFileMessageFormat;
                        break;
                    // Requires at least one argument, because arguments[0] is read directly. A
                    // non-empty first argument selects the process-known format, while null or an
                    // empty string selects the process-unknown one. Either format is then filled
                    // with the whole arguments array below.
                    case AlertType.FileOpenInApplication:
                        if (!string.IsNullOrEmpty(this.arguments[0]))
                        {
                            messageFormat = Dordalor.Client.Resources.Notifications.FileLockedCannotUpdateProcessKnowMessageFormat;
                        }
                        else
                        {
                            messageFormat = Dordalor.Client.Resources.Notifications.FileLockedCannotUpdateProcessUnKnowMessageFormat;
                        }
                        break;
                    case AlertType.CannotUpdateFileUnknownError:
                        messageFormat = Dordalor.Client.Resources.Notifications.CannotUpdateFileUnkownErrorMessageFormat;
                        break;
                    case AlertType.CantOverwriteModifiedFileInReadOnlySyncPoint:
                        messageFormat = Dordalor.Client.Resources.Notifications.CantOverwriteModifiedFileInReadOnlySyncPointMessageFormat;
                        break;
                    case AlertType.UnanticipatedDownloadFailure:
                        messageFormat = Dordalor.Client.Resources.Notifications.UnanticipatedDownloadFailureMessageFormat;
                        break;
                    case AlertType.CantUploadHiddenFile:
                        messageFormat = Dordalor.Client.Resources.Notifications.CantUploadHiddenFileMessageFormat;
                        break;
                    case AlertType.CantUploadUnsupportedFileAttribute:
                        messageFormat = Dordalor.Client.Resources.Notifications.CantUploadUnsupportedFileAttributeMessageFormat;
                        break;
                    case AlertType.UnanticipatedUploadFailure:
                        messageFormat = Dordalor.Client.Resources.Notifications.UnanticipatedUploadFailureMessageFormat;
                        break;
                    case AlertType.FileModifiedInReadOnlySyncPoint:
                        messageFormat = Dordalor.Client.Resources.Notifications.FileModifiedInReadOnlySyncPointMessageFormat;
                        break;
                    case AlertType.FolderModifiedInReadOnlySyncPoint:
                        messageFormat = Dordalor.Client.Resources.Notifications.FolderModifiedInReadOnlySyncPointMessageFormat;
                        break;
                    case AlertType.CantReplaceOldFileVersion:
                        messageFormat = Dordalor.Client.Resources.Notifications.CantReplaceOldFileVersion;
                        break;
                    case AlertType.CantUploadBecauseFilenameContainsSlash:
                        messageFormat = Dordalor.Client.Resources.Notifications.CantUploadBecauseFilenameContainsSlashMessageFormat;
                        break;
                    case AlertType.CantRestristSyncpointDirPermissions:
                        messageFormat = Dordalor.Client.Resources.Notifications.CantRestristSyncpointDirPermissionsMessageFormat;
                        break;
                    case AlertType.PermissionChangeEditor:
                        messageFormat = Dordalor.Client.Resources.Notifications.PermissionChangeExplicitWriteGrantedMessageFormat;
                        break;
                    case AlertType.PermissionChangeReader:
                        messageFormat = Dordalor.Client.Resources.Notifications.PermissionChangeExplicitWriteRevokedMessageFormat;
                        break;
                    case AlertType.SyncPointImplicitlyMappedExcluded:
                        messageFormat = Dordalor.Client.Resources.Notifications.SyncPointImplicitlyMappedExcludedMessageFormat;
                        break;
                    case AlertType.DriveInstallationProblem:
                        messageFormat = Dordalor.Client.Resources.Notifications.DriveInstallationProblem;
                        break;
                    case AlertType.DrivePathConflict:
                        messageFormat = Dordalor.Client.Resources.Notifications.DrivePathConflict;
                        break;
                    case AlertType.DriveUnexpectedError:
                        messageFormat = Dordalor.Client.Resources.Notifications.DriveUnexpectedError;
                        break;
                    case AlertType.DriveCantCreateSyncPointDueToOffline:
                        messageFormat = Dordalor.Client.Resources.Notifications.DriveCantCreateSyncPointDueToOffline;
                        break;
                    case AlertType.DriveCantRenameSyncPointDueToOffline:
                        messageFormat = Dordalor.Client.Resources.Notifications.DriveCantRenameSyncPointDueToOffline;
                        break;
                    case AlertType.ExcludedFileCopiedToDrive:
                        messageFormat = Dordalor.Client.Resources.Notifications.ExcludedFileCopiedToSyncDriveMessage;
                        break;
                    case AlertType.FileExcludedByPolicyChange:
                        messageFormat = Dordalor.Client.Resources.Notifications.FileExcludedByPolicyChange;
                        break;
                    case AlertType.DriveCantListDirectoryContentsDueToOffline:
                        messageFormat = Dordalor.Client.Resources.Notifications.DriveCantListDirectoryContentsDueToOffline;
                        break;
                    case AlertType.DriveCantListDirectoryContentsDueToServerError:
                        messageFormat = Dordalor.Client.Resources.Notifications.DriveCantListDirectoryContentsDueToServerError;
                        break;
                    case AlertType.MaxNonPurgeableItemsInDbReached:
                        messageFormat = Dordalor.Client.Resources.Notifications.MaxNonPurgeableItemsInDbReached;
                        break;
                    case AlertType.UpdateSyncIconsSuccess:
                        messageFormat = Dordalor.Client.Resources.Notifications.UpdateSyncIconsSuccess;
                        break;
                    case AlertType.UpdateSyncIconsFailure:
                        messageFormat = Dordalor.Client.Resources.Notifications.UpdateSyncIconsFailure;
                        break;

                    case AlertType.FolderSuccessfullyShared:
                        messageFormat = Dordalor.Client.Resources.Notifications.FolderSuccessfullySharedMessageFormat;
                        break;
                    case AlertType.FileSuccessfullyUnlocked:
                        messageFormat = Dordalor.Client.Resources.Notifications.FileSuccessfullyUnlockedMessageFormat;
                        break;
                    case AlertType.FileSuccessfullyLocked:
                        messageFormat = Dordalor.Client.Resources.Notifications.FileSuccessfullyLockedMessageFormat;
                        break;
                    case AlertType.FileLockSuccessfullyUpdated:
                        messageFormat = Dordalor.Client.Resources.Notifications.FileLockSuccessfullyUpdatedMessageFormat;
                        break;

                    case AlertType.FolderSuccessfullyMigratedToSyncDrive:
                        messageFormat = Dordalor.Client.Resources.Notifications.FolderSuccessfullyMigratedToSyncDriveMessageFormat;
                        break;
                    case AlertType.SyncPointMigrationToSyncDriveCancelled:
                        messageFormat = Dordalor.Client.Resources.Notifications.SyncPointMigrationToSyncDriveCanceledMessageFormat;
                        break;

                    default:
                        // The message names the unhandled kind, which shows which AlertType value
                        // reached this default branch.
                        throw new ArgumentOutOfRangeException("type", string.Format("Do not know what message to return you for a type {0}", this.type));
                }

                var format = messageFormat;
                // A null arguments array is treated as having no items, so string.Format receives
                // an empty array rather than null.
                var args = this.arguments ?? new string[0];
                // The string[] passes as the params object[] itself through array covariance, so
                // each element fills its own item. With arguments {"x.txt", "5"}, the format "{0}
                // ({1})" yields "x.txt (5)". An item index beyond the last argument throws
                // FormatException.
                return string.Format(format, args);
            }
        }

        /// <summary>
        /// Gives the file's name for file-level kinds that have a sync path, a formatted resource
        /// title for kinds that have a title format, and DefaultNotificationTitle for everything
        /// else. Unlike Message, no kind throws for lack of a case, because the default branch
        /// covers unknown kinds.
        /// </summary>
        public virtual string Title
        {
            get
            {
                string titleFormat;
                switch (this.type)
                {
                    case AlertType.FilenameTooLong:
                    case AlertType.FilenameNotSupported:
                    case AlertType.CantOverwriteReadOnlyFile:
                    case AlertType.CantOverwriteTempFile:
                    case AlertType.FileOpenInApplication:
                    case AlertType.CantOverwriteModifiedFileInReadOnlySyncPoint:
                    case AlertType.UnanticipatedDownloadFailure:
                    case AlertType.CantReplaceOldFileVersion:
                    case AlertType.CannotUpdateFileUnknownError:
                    case AlertType.CantUploadHiddenFile:
                    case AlertType.CantUploadUnsupportedFileAttribute:
                    case AlertType.UnanticipatedUploadFailure:
                    case AlertType.FileModifiedInReadOnlySyncPoint:
                    case AlertType.CantUploadBecauseFilenameContainsSlash:
                        // The name is returned without string.Format, so braces in it need no
                        // escaping. Without a sync path, the null titleFormat sends these kinds to
                        // the default title below.
                        if (null != this.SyncPath)
                        {
                            return this.SyncPath.OriginalName;
                        }
                        titleFormat = null;
                        break;

                    case AlertType.FileDownloaded:
                        titleFormat = Dordalor.Client.Resources.Notifications.FileDownloadedTitleFormat;
                        break;
                    case AlertType.DownloadingCompleted:
                        titleFormat = Dordalor.Client.Resources.Notifications.DownloadingCompletedTitleFormat;
                        break;
                    case AlertType.CantSyncLocation:
                        titleFormat = Dordalor.Client.Resources.Notifications.CantSyncLocationTitleFormat;
                        break;
                    case AlertType.ErrorLaunchingUrl:
                        titleFormat = Dordalor.Client.Resources.Notifications.ErrorLaunchingUrlTitleFormat;
                        break;
                    case AlertType.CantUploadBecauseOverQuota:
                        titleFormat = Dordalor.Client.Resources.Notifications.CantUploadBecauseOverQuotaTitleFormat;
                        break;
                    case AlertType.DiskFull:
                        titleFormat = Dordalor.Client.Resources.Notifications.DiskSpaceFullTitleFormat;
                        break;
                    case AlertType.DiskSpaceLow:
                        titleFormat = Dordalor.Client.Resources.Notifications.DiskSpaceLowTitleFormat;
                        break;
                    case AlertType.FileTooLargeForDrive:
                        titleFormat = Dordalor.Client.Resources.Notifications.FileTooLargeForDriveTitleFormat;
                        break;
                    case AlertType.NetworkConnectivityError:
                        titleFormat = Dordalor.Client.Resources.Notifications.NetworkConnectivityErrorTitleFormat;
                        break;
                    case AlertType.CantRestristSyncpointDirPermissions:
                        titleFormat = Dordalor.Client.Resources.Notifications.SecurityIssueTitleFormat;
                        break;
                    case AlertType.PermissionChangeEditor:
                    case AlertType.PermissionChangeReader:
                        titleFormat = Dordalor.Client.Resources.Notifications.PermissionChangeTitleFormat;
                        break;
                    // These kinds have no title format and end with the default title, like any
                    // kind not named above.
                    case AlertType.SyncPointImplicitlyMappedExcluded:
                    case AlertType.FolderSuccessfullyShared:
                    case AlertType.FileSuccessfullyUnlocked:
                    case AlertType.FileSuccessfullyLocked:
                    case AlertType.FileLockSuccessfullyUpdated:
                    case AlertType.FolderSuccessfullyMigratedToSyncDrive:
                    case AlertType.SyncPointMigrationToSyncDriveCancelled:
                    default:
                        titleFormat = null;
                        break;
                }

                // A null or empty format falls back to the default title. This covers the
                // file-level kinds without a path and every kind in the default branch.
                if (!string.IsNullOrEmpty(titleFormat))
                {
                    string format = titleFormat;
                    // Same null handling and per-element formatting as in Message, so a title
                    // format's {0} takes arguments[0].
                    var args = this.arguments ?? new string[0];
                    return string.Format(format, args);
                }
                else
                {
                    return Dordalor.Client.Resources.Notifications.DefaultNotificationTitle;
                }
            }
        }

        /// <summary>
        /// Delegates to Message, so it throws ArgumentOutOfRangeException for the same kinds that
        /// Message has no case for.
        /// </summary>
        public override string ToString()
        {
            return this.Message;
        }

        /// <summary>
        /// Two alerts are equal when they have the same kind, their sync paths match under the ==
        /// operator as applied to SyncPath, and their arguments match under SortedSequenceEqual
        /// with an identity key. A null obj or one of another type fails the as cast and gives
        /// false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as AlertMessage;
            // The && chain stops at the first failed test, so the arguments are compared only
            // after the kind and sync path already match.
            if (null != other &&
                this.type == other.type &&
                this.syncPath == other.syncPath &&
                this.arguments.SortedSequenceEqual(other.arguments, x => x))
            {
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Hashes on the kind alone, as its numeric value from Convert.ToInt32. Equals requires
            // equal kinds, so equal alerts always share a hash. Alerts of one kind with different
            // paths or arguments share a hash as well.
            return Convert.ToInt32(this.type);
        }

        public bool IsDownloadError
        {
            get
            {
                // Because && binds tighter than ||, this reads (CantSyncLocation <= type <=
                // FileTooLargeForDrive) || type is FolderHasItemsWithInvalidPath. The range uses
                // the numeric values in AlertType's declaration order, so reordering or inserting
                // members moves kinds into or out of it.
                if (this.type >= AlertType.CantSyncLocation && this.type <= AlertType.FileTooLargeForDrive ||
                    this.type == AlertType.FolderHasItemsWithInvalidPath)
                {
                    return true;
                }
                return false;
            }
        }

        public bool IsUploadError
        {
            get
            {
                // Same form as IsDownloadError: the inclusive numeric range from
                // UserAccountDisabled to FileModifiedInReadOnlySyncPoint, plus
                // FolderModifiedInReadOnlySyncPoint. Nothing here keeps the two ranges apart, so
                // whether a kind counts as both a download and an upload error depends on
                // AlertType's order.
                if (this.type >= AlertType.UserAccountDisabled && this.type <= AlertType.FileModifiedInReadOnlySyncPoint ||
                    this.type == AlertType.FolderModifiedInReadOnlySyncPoint)
                {
                    return true;
                }
                return false;
            }
        }

    }
}
