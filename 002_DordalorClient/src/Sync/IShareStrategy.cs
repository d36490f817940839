/*
 * Declares the checks and actions for sharing. They test whether a path or sync point can be
 * shared, can have its participants managed, can give a file share URL, or can accept a share, and
 * then share a file, folder or sync point or change resharing settings. The Can methods return
 * status values and pass related sync points back through out parameters, so callers check before
 * acting.
 */
using System;
using System.Collections.Generic;
using System.Security;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.Events;
using Dordalor.Client.Exclude;
using Dordalor.Client.Rest;

namespace Dordalor.Client.Sync
{
    public interface IShareStrategy
    {
        CanShareSyncPathStatus CanShare(
            SyncPath syncPath,
            bool isDirectory,
            out SyncPoint conflictingSyncPoint);

        /// <summary>
        /// Same check as the overload above, but it also hands back the Exclusion involved.
        /// </summary>
        CanShareSyncPathStatus CanShare(
            SyncPath syncPath,
            bool isDirectory,
            out SyncPoint conflictingSyncPoint,
            out Exclusion exclusion);

        CanShareSyncPathStatus CanShare(
            SyncPointId id,
            out SyncPoint conflictingSyncPoint);

        CanShareSyncPathStatus CanManageParticipants(
            SyncPath syncPath);

        CanShareSyncPathStatus CanManageParticipants(
            SyncPointId id);

        /// <summary>
        /// Its out SyncPoint has the type ShareFile needs as its first argument.
        /// </summary>
        ShareFileUrlStatus CanGetShareFileUrl(
            SyncPath syncPath,
            out SyncPoint syncPoint);

        /// <summary>
        /// By default no emails, groups, password or message are given, expiry is Disabled with
        /// zero days, and the link, permission and resource types are Unknown or None. The result
        /// comes back as a string.
        /// </summary>
        string ShareFile(
            SyncPoint syncPoint,
            SyncPath syncPath,
            IEnumerable<string> usersEmail = null,
            IEnumerable<Guid> companyGroupIds = null,
            SecureString passwordForSharedLink = null,
            string emailMessage = null,
            bool sendEmail = false,
            bool vriSettingOn = false,
            bool passwordSettingOn = false,
            ShareLinkExpirationPolicy expirationPolicy = ShareLinkExpirationPolicy.Disabled,
            int expiryInDays = 0,
            bool irmProtectionOn = false,
            IrmRoleType role = IrmRoleType.None,
            ShareLinkType shareType = ShareLinkType.Unknown,
            LinkPermissionType linkPermissionType = LinkPermissionType.None,
            ShareResourceType shareResourceType = ShareResourceType.Unknown);

        CanAcceptFolderShareStatus CanAcceptFolderShare(
            SyncPath folderSyncPath,
            string recipient);

        CanAcceptFolderShareStatus CanAcceptSyncPointShare(
            SyncPointId syncPointId,
            string recipient);

        /// <summary>
        /// Returns a plain bool, unlike the two accept checks above, which return a status.
        /// </summary>
        bool CanAcceptLinkShare(
            SyncPath syncPath,
            string recipient);

        /// <summary>
        /// Returns a result value instead of a bool, so the reason for not listing participants can
        /// be told apart.
        /// </summary>
        CanViewParticipantsResult TryGetSyncPointParticipants(SyncPointId syncPointId, out IEnumerable<Participant> participants);

        SyncPoint UpdateSyncPointResharingSettings(SyncPoint syncPoint, SyncPointResharingPermission syncPointResharingPermission, bool notifyOnResharing);

        SyncPoint ShareFolder(SyncPath folderPath, IEnumerable<Participant> participants);

        SyncPoint ShareSyncPoint(SyncPointId syncPointId, IEnumerable<Participant> participants);

        IEnumerable<PolicyProtectionStatus> GetFolderProtectionStatusForSharing(SyncPath syncPath);

        IEnumerable<PolicyProtectionStatus> GetSyncPointProtectionStatusForSharing(SyncPointId syncPointId);
    }
}
