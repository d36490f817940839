/*
 * Maps a CanShareSyncPathStatus to user-facing text for sharing a folder. One message overload
 * works from a SyncPoint and the other from a cache SyncPath plus an optional exclusion; a title
 * and a help link are chosen the same way. The external and network drive statuses reuse the
 * CanMapAtPath messages and help URL, so sharing and mapping show the same wording for those
 * restrictions. Unhandled statuses give null for the message and title, and an empty string for
 * the link.
 */
using System;
using Dordalor.Client.Resources;

namespace Dordalor.Client.Sync
{
    public static class CanShareSyncPath_Extensions
    {
        /// <summary>
        /// syncPoint is dereferenced directly in every formatting case, so it must be non-null for
        /// them. Excluded and UnconfirmedUsersNotAllowed have no case here, so this overload
        /// returns null for them.
        /// </summary>
        public static string GetUserFriendlyMessage(this CanShareSyncPathStatus canShareSyncPath, SyncPoint syncPoint)
        {
            switch (canShareSyncPath)
            {
                case CanShareSyncPathStatus.ContainsSyncPoint:
                    return Messages.CanShareSyncPath_ContainsSyncPoint;

                case CanShareSyncPathStatus.CanNotShareDefaultSyncpointLocation:
                    // Most formats use DisplayName, but the DlpProtected and AvsProtected cases
                    // below use Name.
                    return string.Format(Messages.CanShareSyncPath_CanNotShareDefaultSyncpointLocation, syncPoint.DisplayName);

                case CanShareSyncPathStatus.NotOwner:
                    return Messages.CanShareSyncPath_NotOwner;

                case CanShareSyncPathStatus.CanNotShareFromExternalDrive:
                    return Messages.CanMapAtPath_CanNotMapFromExternalDrive;

                case CanShareSyncPathStatus.CanNotShareFromNetworkDrive:
                    return Messages.CanMapAtPath_CanNotMapFromNetworkDrive;

                case CanShareSyncPathStatus.NotSubmitted:
                    return string.Format(Messages.CanShareSyncPath_NotSubmitted, syncPoint.DisplayName);

                case CanShareSyncPathStatus.NotAllowedByPolicy:
                    return Messages.CanShareSyncPath_NotAllowedByPolicy;

                case CanShareSyncPathStatus.DlpProtected:
                    return String.Format(Messages.CanShareSyncPath_DlpProtected, syncPoint.Name);

                case CanShareSyncPathStatus.AvsProtected:
                    return String.Format(Messages.CanShareSyncPath_AvsProtected, syncPoint.Name);

                case CanShareSyncPathStatus.LimitExceeded:
                    return Messages.CanShareSyncPath_LimitExceeded;

                case CanShareSyncPathStatus.NetworkError:
                    return Messages.CanShareSyncPath_NetworkError;

                case CanShareSyncPathStatus.Unknown:
                    return string.Format(Messages.ShareFolderErrorMessageFormat, syncPoint.DisplayName);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Most cases read syncPath with ?., so a null path passes null to string.Format, which
        /// renders it as empty text. DlpProtected and AvsProtected dereference it directly and need
        /// a non-null path.
        /// </summary>
        public static string GetUserFriendlyMessage(this CanShareSyncPathStatus canShareSyncPath, Cache.SyncPath syncPath, Exclude.Exclusion exclusion)
        {
            switch (canShareSyncPath)
            {
                case CanShareSyncPathStatus.ContainsSyncPoint:
                    return Messages.CanShareSyncPath_ContainsSyncPoint;

                case CanShareSyncPathStatus.CanNotShareDefaultSyncpointLocation:
                    return string.Format(Messages.CanShareSyncPath_CanNotShareDefaultSyncpointLocation, syncPath?.OriginalName);

                case CanShareSyncPathStatus.NotOwner:
                    return Messages.CanShareSyncPath_NotOwner;

                case CanShareSyncPathStatus.Excluded:
                    // This follows the same rules as the mapping Excluded case. A directory
                    // exclusion substitutes its own folder name, and a mandatory exclusion uses
                    // the admin format. Without an exclusion, the share-specific excluded format
                    // is used with the path's name.
                    var name = syncPath?.OriginalName;
                    var resourceString = Messages.CanShareSyncPath_Excluded;
                    if (exclusion != null)
                    {
                        if (exclusion is Exclude.DirectoryExclusion directoryExclusion)
                        {
                            name = directoryExclusion.SyncPath.OriginalName;
                        }
                        if (exclusion.Mandatory)
                        {
                            resourceString = Messages.Sync_FolderExcludedByAdminFormat;
                        }
                    }
                    return string.Format(resourceString, name);

                case CanShareSyncPathStatus.CanNotShareFromExternalDrive:
                    return Messages.CanMapAtPath_CanNotMapFromExternalDrive;

                case CanShareSyncPathStatus.CanNotShareFromNetworkDrive:
                    return Messages.CanMapAtPath_CanNotMapFromNetworkDrive;

                case CanShareSyncPathStatus.NotSubmitted:
                    return string.Format(Messages.CanShareSyncPath_NotSubmitted, syncPath?.OriginalName);

                case CanShareSyncPathStatus.NotAllowedByPolicy:
                    return Messages.CanShareSyncPath_NotAllowedByPolicy;

                case CanShareSyncPathStatus.DlpProtected:
                    return String.Format(Messages.CanShareSyncPath_DlpProtected, syncPath.OriginalName);

                case CanShareSyncPathStatus.AvsProtected:
                    return String.Format(Messages.CanShareSyncPath_AvsProtected, syncPath.OriginalName);

                case CanShareSyncPathStatus.LimitExceeded:
                    return Messages.CanShareSyncPath_LimitExceeded;

                // Only this overload handles UnconfirmedUsersNotAllowed; the SyncPoint overload
                // returns null for it.
                case CanShareSyncPathStatus.UnconfirmedUsersNotAllowed:
                    return Messages.ShareFolder_UnconfirmedUsersNotAllowed;

                case CanShareSyncPathStatus.NetworkError:
                    return Messages.CanShareSyncPath_NetworkError;

                case CanShareSyncPathStatus.Unknown:
                    return string.Format(Messages.ShareFolderErrorMessageFormat, syncPath?.OriginalName);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Only Excluded has a title, and only when a path is supplied; all other calls return
        /// null.
        /// </summary>
        public static string GetUserFriendlyTitle(this CanShareSyncPathStatus canShareSyncPath, Cache.SyncPath syncPath = null)
        {
            switch (canShareSyncPath)
            {
                case CanShareSyncPathStatus.Excluded:
                    return syncPath == null ? null : string.Format(Messages.Sync_CantShareFormat, syncPath.OriginalName);

                default:
                    return null;
            }
        }

        /// <summary>
        /// ContainsSyncPoint gets its own help page. The drive restrictions share the mapping help
        /// URL.
        /// </summary>
        public static string GetLearnMoreURL(this CanShareSyncPathStatus canShareSyncPath)
        {
            switch (canShareSyncPath)
            {
                case CanShareSyncPathStatus.CanNotShareFromExternalDrive:
                case CanShareSyncPathStatus.CanNotShareFromNetworkDrive:
                    return Urls.CanMapAtPath_RestrictHelpUrl;

                case CanShareSyncPathStatus.ContainsSyncPoint:
                    return Urls.CanShareSyncPath_SFSHelpUrl;

                // These statuses are listed explicitly but fall into default, so they get an empty
                // string like every other unhandled status.
                case CanShareSyncPathStatus.NotOwner:
                case CanShareSyncPathStatus.Excluded:
                case CanShareSyncPathStatus.NotFound:
                case CanShareSyncPathStatus.CanNotShareDefaultSyncpointLocation:
                default:
                    return string.Empty;

            }
        }
    }
}
