/*
 * Turns a CanMapAtPathStatus into the text a user sees when a folder cannot be mapped: a message,
 * an optional title and an optional help link. Each method is a switch on the status. Statuses
 * with no case give null for the message and title, and an empty string for the link. Callers pass
 * the SyncPath whose OriginalName fills the message placeholders, plus an exclusion only for
 * Excluded and the conflicting sync points only for ChildAlreadyMapped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using Dordalor.Client.Cache;
using Dordalor.Client.Exclude;
using Dordalor.Client.Resources;

namespace Dordalor.Client.Sync
{
    public static class CanMapAtPath_Extensions
    {
        /// <summary>
        /// syncPath is dereferenced without a null check in every case that formats a name or path,
        /// so it must be non-null for those statuses. The other cases return fixed resource strings
        /// and ignore all arguments.
        /// </summary>
        public static string GetUserFriendlyMessage(this CanMapAtPathStatus canMapAtPath, SyncPath syncPath, Exclusion exclusion = null, IEnumerable<SyncPoint> conflictingSyncPoints = null)
        {
            switch (canMapAtPath)
            {
                case CanMapAtPathStatus.ContainsSyncPoint:
                    return Messages.CanMapAtPath_ContainsSyncPoint;

                case CanMapAtPathStatus.ContainedInSyncPoint:
                    return Messages.CanMapAtPath_ContainedInSyncPoint;

                case CanMapAtPathStatus.CanNotMapDefaultSyncpointLocation:
                    return string.Format(Messages.CanMapAtPath_CanNotMapDefaultSyncpointLocation, syncPath.OriginalName);

                case CanMapAtPathStatus.Invalid:
                    return string.Format(Messages.CanMapAtPath_Invalid, syncPath.OriginalName);

                case CanMapAtPathStatus.Excluded:
                    // The name starts as the path's own name. A DirectoryExclusion replaces it
                    // with the excluded directory's name, so the message names the folder the rule
                    // was set on. A mandatory exclusion switches to the admin format. The two
                    // checks are independent, so both can apply.
                    var name = syncPath.OriginalName;
                    var resourceString = Messages.CanMapAtPath_Excluded;
                    if (exclusion != null)
                    {
                        var directoryExclusion = exclusion as DirectoryExclusion;
                        if (directoryExclusion != null)
                        {
                            name = directoryExclusion.SyncPath.OriginalName;
                        }
                        if (exclusion.Mandatory)
                        {
                            resourceString = Messages.Sync_FolderExcludedByAdminFormat;
                        }
                    }
                    return string.Format(resourceString, name);

                case CanMapAtPathStatus.CanNotMapFromExternalDrive:
                    return Messages.CanMapAtPath_CanNotMapFromExternalDrive;

                case CanMapAtPathStatus.CanNotMapFromNetworkDrive:
                    return Messages.CanMapAtPath_CanNotMapFromNetworkDrive;

                case CanMapAtPathStatus.CanNotMapLocalSyncPointInDordalorDrive:
                    return Messages.CanMapAtPath_CanNotMapFromNetworkDrive;

                case CanMapAtPathStatus.AccessDenied:
                    // This case formats the full path from CalculateOriginalPath instead of the
                    // bare folder name.
                    return string.Format(Messages.CanMapAtPath_AccessDenied, syncPath.CalculateOriginalPath());

                case CanMapAtPathStatus.FolderNameTooLong:
                    return string.Format(Messages.CanMapAtPath_FolderNameTooLong, syncPath.OriginalName, 50);

                case CanMapAtPathStatus.FolderNameContainsSlash:
                    return Messages.CanMapAtPath_FolderNameContainsSlash;

                case CanMapAtPathStatus.CanNotMapLocalSyncpoints:
                    return Messages.CanMapAtPath_CanNotMapLocalSyncpoint;

                case CanMapAtPathStatus.SharingLimitExceeded:
                    return Messages.CanShareSyncPath_LimitExceeded;

                case CanMapAtPathStatus.ServerError:
                    return Messages.SyncStatus_ReasonLong_Unanticipated;

                case CanMapAtPathStatus.ChildAlreadyMapped:
                    {
                        // The sequence may be enumerated several times (Any, then Count, then
                        // First or Select). Exactly one conflict picks the singular format with
                        // that sync point's name. Two or more join all names with ", ", for
                        // example "Docs, Photos".
                        if (conflictingSyncPoints != null && conflictingSyncPoints.Any())
                        {
                            if (conflictingSyncPoints != null && conflictingSyncPoints.Count() == 1)
                            {
                                return string.Format(PlatformSpecificMessages.CanMapAtPath_ChildAlreadyMapped_Singular, syncPath.OriginalName, conflictingSyncPoints.First().Name);
                            }
                            else if (conflictingSyncPoints != null && conflictingSyncPoints.Count() > 1)
                            {
                                return string.Format(PlatformSpecificMessages.CanMapAtPath_ChildAlreadyMapped_Plural, syncPath.OriginalName, (conflictingSyncPoints.Select(sp => sp.Name)).Join(", "));
                            }
                        } 
                        else
                        {
                            // A null or empty conflict list stops in the debugger only when one is
                            // attached. Otherwise it falls through to return null, so the caller
                            // gets no message.
                            if (Debugger.IsAttached)
                            {
                                Debugger.Break();
                            }
                        }

                        return null;
                    }

                default:
                    return null;
            }
        }

        /// <summary>
        /// Only Excluded and ChildAlreadyMapped have titles. Excluded also needs a syncPath,
        /// because its title formats the folder name, and returns null without one.
        /// </summary>
        public static string GetUserFriendlyTitle(this CanMapAtPathStatus canMapAtPath, SyncPath syncPath = null)
        {
            switch (canMapAtPath)
            {
                case CanMapAtPathStatus.Excluded:
                    return syncPath == null ? null : string.Format(Messages.Sync_CantAddFormat, syncPath.OriginalName );

                case CanMapAtPathStatus.ChildAlreadyMapped:
                    return TitleMessages.CanMapAtPath_ChildAlreadyMapped_Title;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Unlike the other two methods, this one returns an empty string rather than null when
        /// there is no link, so callers should test for empty.
        /// </summary>
        public static string GetLearnMoreURL(this CanMapAtPathStatus canMapAtPath)
        {
            switch (canMapAtPath)
            {
                case CanMapAtPathStatus.CanNotMapFromExternalDrive:
                case CanMapAtPathStatus.CanNotMapFromNetworkDrive:
                    return Urls.CanMapAtPath_RestrictHelpUrl;

                case CanMapAtPathStatus.ChildAlreadyMapped:
                    return PlatformSpecificMessages.CanMapAtPath_ChildAlreadyMapped_HelpUrl;

                default:
                    return string.Empty;
            }
        }
    }
}
