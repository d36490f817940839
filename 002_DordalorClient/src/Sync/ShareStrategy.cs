/*
 * Decides whether local folders, files and sync points may be shared, and carries out the sharing
 * against the server. The check methods combine the exclusion set, the local sync point set, the
 * sync data cache and the sync point strategy into a status value. The share methods run those
 * checks first and throw CantShareException unless the status is True, DlpProtected or
 * AvsProtected. Folder and sync point shares then run inside ShareWithErrorHandling, which turns
 * server and network failures into CantShareException with a specific status, and participants are
 * authorized on a storage endpoint when it demands it. Every method reaches its services through
 * the locator stored by Initialize, so Initialize must run before any other call.
 */
using Dordalor.Client.Cache;
using Dordalor.Client.Exclude;
using Dordalor.Client.Rest;
using Dordalor.Client.Rest.DAS;
using Dordalor.Client.Rest.Error;
using Dordalor.Client.Startup;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using SyncPointNotFoundException = Dordalor.Client.Service.SyncPointNotFoundException;

namespace Dordalor.Client.Sync
{
    /// <summary>
    /// Its only instance state is the service locator, so each call reads the current sync point
    /// set, cache and settings afresh.
    /// </summary>
    public class ShareStrategy : IShareStrategy, IInitializable
    {
        /// <summary>
        /// Set only by Initialize; every other member dereferences it without a null check.
        /// </summary>
        private ServiceLocator serviceLocator;

        /// <summary>
        /// Compared for exact equality with the HTTP status description of a WebErrorException, to
        /// tell a policy refusal apart from other failures.
        /// </summary>
        public const string PARTICIPANTS_VIEW_FORBIDDEN_STATUS_MESSAGE = "Participants view is forbidden";
        public const string SHARE_PROHIBITED_BY_DLP_STATUS_MESSAGE = "Prohibited by DLP policy";
        public const string SHARE_PROHIBITED_BY_AVS_STATUS_MESSAGE = "Prohibited by AVS policy";
        /// <summary>
        /// Characters that ReplaceInvalidUrlCharacters percent-encodes in landing page URLs; '%' is
        /// not in the list, so existing escapes are left alone.
        /// </summary>
        private const string INVALID_URL_CHARACTERS = "{}|\\^~[]`#<>\"";
        /// <summary>
        /// Matched case-insensitively against SharingRights.ErrorMessage in CanAcceptShare; this
        /// constant and the next one must equal the whole message.
        /// </summary>
        internal const string SYNCDRIVE_ONLY_ERROR_MESSAGE = "Sharing is restricted to SyncDrive folders only.";
        internal const string PAID_ACCOUNTS_ONLY_ERROR_MESSAGE = "Sharing is restricted to Paid Accounts (EE and BE) only.";
        /// <summary>
        /// Starts mid-sentence because the server message begins with the recipient, so
        /// CanAcceptShare matches it with EndsWith.
        /// </summary>
        internal const string EXTERNAL_USERS_NOT_ALLOWED_ERROR_MESSAGE = "is not allowed to receive shares from the owner of this folder.";
        internal const string UNCONFIRMED_EMAIL_NOT_ALLOWED_ERROR_MESSAGE =
            "You cannot share folder with unconfirmed additional email.";

        private static readonly ILog log = LogManager.GetLogger(typeof(ShareStrategy));

        /// <summary>
        /// The locator is stored as given, without validation.
        /// </summary>
        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        /// <summary>
        /// Checks whether the folder can be shared
        /// </summary>
        public CanShareSyncPathStatus CanShare(SyncPath syncPath, bool isDirectory, out SyncPoint conflictingSyncPoint)
        {
            // The exclusion found is discarded, so callers of this overload get only the status
            // and the conflicting sync point.
            Exclusion exclusion;
            return CanShare(syncPath, isDirectory, out conflictingSyncPoint, out exclusion);
        }

            /// <summary>
        /// Checks whether the folder can be shared
        /// </summary>
        public CanShareSyncPathStatus CanShare(SyncPath syncPath, bool isDirectory, out SyncPoint conflictingSyncPoint, out Exclusion exclusion)
        {
            // Both out values start as null, so every early return leaves them defined.
            conflictingSyncPoint = null;
            exclusion = null;

            // Check if the share path is excluded
            foreach (var e in serviceLocator.Exclude.ExclusionSet.Where(e => e.Excludes(syncPath, isDirectory)))
            {
                // The loop visits every exclusion that covers the path. A directory exclusion on
                // exactly this path wins at once. Otherwise the first covering exclusion is kept
                // unless a mandatory one turns up later and replaces a non-mandatory one. Example:
                // a non-mandatory parent rule followed by a mandatory pattern yields the mandatory
                // one.
                var de = e as DirectoryExclusion;
                if (de != null && de.SyncPath == syncPath)
                {
                    exclusion = e;
                    return CanShareSyncPathStatus.Excluded;
                }
                else
                {
                    if (exclusion == null || (e.Mandatory && !exclusion.Mandatory))
                    {
                        exclusion = e;
                    }
                }
            }
            // Any covering exclusion blocks sharing, not only an exact directory match.
            if (exclusion != null)
            {
                return CanShareSyncPathStatus.Excluded;
            }

            // This is the nearest sync point that contains or equals the path; null means the path
            // lies outside all sync points.
            SyncPoint syncPoint = serviceLocator.Sync.SyncPointSet.GetImmediateSyncPointForPath(syncPath);
            if (syncPoint != null)
            {
                // At the sync point root only the sync point's own CanShare flag matters here, and
                // the sync point is reported as conflicting so the caller can name it.
                if (syncPoint.SyncPath == syncPath)
                {
                    if (!syncPoint.CanShare)
                    {
                        conflictingSyncPoint = syncPoint;
                        return CanShareSyncPathStatus.NotAllowedByPolicy;
                    }
                }
                else
                {
                    // For a subfolder, the question is whether a new sync point may be created
                    // below an existing one.
                    if (syncPoint.SFSCreationPolicy == SFSCreationPolicy.NotAllowed)
                    {
                        conflictingSyncPoint = syncPoint;
                        return CanShareSyncPathStatus.NotAllowedByPolicy;
                    }
                }

                // if file or folder hasn't been submitted yet to this syncpoint or its ancestor
                TrackedFolder trackedFolder;
                // A missing cache entry and a folder still in the Added state both yield
                // NotSubmitted, and in both cases no conflicting sync point is reported.
                if (!serviceLocator.Cache.SyncDataCache.TryGetDirectory(syncPath, out trackedFolder))
                {
                    conflictingSyncPoint = null;
                    return CanShareSyncPathStatus.NotSubmitted;
                }
                if (SyncDirState.Added == trackedFolder.SyncDirState)
                {
                    conflictingSyncPoint = null;
                    return CanShareSyncPathStatus.NotSubmitted;
                }

                // DLP is checked before AVS, so a sync point with both enabled reports
                // DlpProtected. Neither status is a refusal: ShareFolder accepts both and goes on.
                if (syncPoint.DlpSettings.Enabled)
                {
                    return CanShareSyncPathStatus.DlpProtected;
                }
                else if (syncPoint.AvsSettings.Enabled)
                {
                    return CanShareSyncPathStatus.AvsProtected;
                }
                else if (!syncPoint.CanShare)
                {
                    // Reached only for a subfolder, because a root without CanShare has already
                    // returned above; no conflicting sync point is given here.
                    conflictingSyncPoint = null;
                    return CanShareSyncPathStatus.NotAllowedByPolicy;
                }
            }
            else
            {
                // Outside every sync point, sharing means creating a new sync point, so the answer
                // comes from whether one may be created here. conflictingSyncPoint is filled by
                // that call and kept for the four refusals mapped below.
                CanMapAtPathStatus status = serviceLocator.Sync.SyncPointStrategy.CanCreateSyncPointAtPath(syncPath, out conflictingSyncPoint);
                if (CanMapAtPathStatus.ContainsSyncPoint == status)
                {
                    return CanShareSyncPathStatus.ContainsSyncPoint;
                }
                else if (CanMapAtPathStatus.CanNotMapDefaultSyncpointLocation == status)
                {
                    return CanShareSyncPathStatus.CanNotShareDefaultSyncpointLocation;
                }
                else if (CanMapAtPathStatus.CanNotMapFromExternalDrive == status)
                {
                    return CanShareSyncPathStatus.CanNotShareFromExternalDrive;
                }
                else if (CanMapAtPathStatus.CanNotMapFromNetworkDrive == status)
                {
                    return CanShareSyncPathStatus.CanNotShareFromNetworkDrive;
                }
            }
            // Every CanMapAtPathStatus not mapped above counts as shareable and clears the
            // conflicting sync point.
            conflictingSyncPoint = null;
            return CanShareSyncPathStatus.True;
        }
        
        /// <summary>
        /// Delegates to the private overload and discards the sync point it looks up.
        /// </summary>
        public CanShareSyncPathStatus CanShare(SyncPointId syncPointId, out SyncPoint conflictingSyncPoint)
        {
            SyncPoint syncPoint;
            return CanShare(syncPointId, out syncPoint, out conflictingSyncPoint);
        }

        /// <summary>
        /// Participants can be managed only on a sync point's root path; a path inside a sync
        /// point, or outside all of them, gives NotFound.
        /// </summary>
        public CanShareSyncPathStatus CanManageParticipants(SyncPath syncPath)
        {
            if (syncPath == null)
            {
                throw new ArgumentNullException(nameof(syncPath));
            }

            var syncPoint = serviceLocator.Sync.SyncPointSet.GetImmediateSyncPointForPath(syncPath);
            if (syncPoint != null && syncPoint.SyncPath == syncPath)
            {
                return CanManageParticipantsForSyncPoint(syncPoint);
            }

            return CanShareSyncPathStatus.NotFound;
        }

        /// <summary>
        /// Same rule keyed by id; an unknown id gives NotFound.
        /// </summary>
        public CanShareSyncPathStatus CanManageParticipants(SyncPointId id)
        {
            SyncPoint syncPoint;
            if (!serviceLocator.Sync.SyncPointSet.TryGetById(id, out syncPoint))
            {
                return CanShareSyncPathStatus.NotFound;
            }

            return CanManageParticipantsForSyncPoint(syncPoint);
        }

        /// <summary>
        /// Checks run in order: the file must lie in a sync point, be tracked in the cache as
        /// active, and not be excluded. DLP and AVS settings then shape the result, and a file
        /// without a cloud id overrides all of that with FileUploadingError. The sync point found
        /// is returned through the out parameter even when a check fails.
        /// </summary>
        public ShareFileUrlStatus CanGetShareFileUrl(SyncPath syncPath, out SyncPoint syncPoint)
        {
            syncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPath(syncPath);
            if (syncPoint == null)
            {
                return ShareFileUrlStatus.NotPartOfASyncPoint;
            }

            TrackedFile file;
            if (!serviceLocator.Cache.SyncDataCache.TryGetFile(syncPoint, syncPath, out file))
            {
                return ShareFileUrlStatus.FileUploadingError;
            }

            // A file that is tracked but not active is reported like a missing one, as
            // FileUploadingError.
            if (file.Active != ActiveState.True)
            {
                return ShareFileUrlStatus.FileUploadingError;
            }

            // Checked as a file, with isDirectory set to false.
            if (serviceLocator.Exclude.ExclusionSet.Excludes(syncPath, false))
            {
                return ShareFileUrlStatus.FileExcluded;
            }

            // ShareFileUrlStatus is combined with |= below, so the DLP and AVS outcomes accumulate
            // in one value.
            var result = ShareFileUrlStatus.CanGenerate;
            if (syncPoint.DlpSettings.Enabled)
            {
                var cantChange = file.CantChangeReason;
                // This is a refusal only if the file is already flagged as DLP-prohibited and the
                // link reaction for restricted content is Disallow or Unknown; otherwise the
                // caller is told to check the file itself. Example: a flagged file with a Warn
                // reaction gives CheckFileDlpProtection.
                result = cantChange == CantChangeReason.DLPProhibited && syncPoint.DlpSettings.CreateSharedLink.Restricted.IsAny(PolicyReaction.Disallow, PolicyReaction.Unknown)
                    ? ShareFileUrlStatus.NotAllowedDlpPolicyReaction
                    : ShareFileUrlStatus.CheckFileDlpProtection;
            }

            if (syncPoint.AvsSettings.Enabled)
            {
                var cantChange = file.CantChangeReason;
                // The AVS outcome is ORed into the DLP one, so with both policies enabled and
                // nothing prohibited the result holds CheckFileDlpProtection |
                // CheckFileAvsProtection.
                result |= cantChange == CantChangeReason.AVSProhibited && syncPoint.AvsSettings.CreateSharedLink.Restricted.IsAny(PolicyReaction.Disallow, PolicyReaction.Unknown)
                    ? ShareFileUrlStatus.NotAllowedAvsPolicyReaction
                    : ShareFileUrlStatus.CheckFileAvsProtection;
            }

            // This check comes after the policy checks and overrides them: no link can be made
            // without a cloud id.
            if (!file.CloudFileId.HasValue)
            {
                return ShareFileUrlStatus.FileUploadingError;
            }

            return result;
        }

        /// <summary>
        /// Requires both that the sync point is already shared and that sharing is allowed on it.
        /// </summary>
        private CanShareSyncPathStatus CanManageParticipantsForSyncPoint(SyncPoint syncPoint)
        {
            if (!syncPoint.Shared || !syncPoint.CanShare)
            {
                return CanShareSyncPathStatus.NotAllowedByPolicy;
            }

            return CanShareSyncPathStatus.True;
        }

        /// <summary>
        /// Checks by id in this order: existence, the CanShare flag, DLP, then AVS. Only the
        /// CanShare refusal reports the sync point as conflicting. When the sync point is found, it
        /// is returned through the first out parameter whatever the status.
        /// </summary>
        private CanShareSyncPathStatus CanShare(SyncPointId id, out SyncPoint syncPoint, out SyncPoint conflictingSyncPoint)
        {
            if (!serviceLocator.Sync.SyncPointSet.TryGetById(id, out syncPoint))
            {
                conflictingSyncPoint = null;
                return CanShareSyncPathStatus.NotFound;
            }

            if (!syncPoint.CanShare)
            {
                conflictingSyncPoint = syncPoint;
                return CanShareSyncPathStatus.NotAllowedByPolicy;
            }

            // As in the path overload, DLP takes precedence over AVS, and ShareSyncPoint treats
            // neither as a refusal.
            if (syncPoint.DlpSettings.Enabled)
            {
                conflictingSyncPoint = null;
                return CanShareSyncPathStatus.DlpProtected;
            }
            if (syncPoint.AvsSettings.Enabled)
            {
                conflictingSyncPoint = null;
                return CanShareSyncPathStatus.AvsProtected;
            }

            conflictingSyncPoint = null;
            return CanShareSyncPathStatus.True;
        }

        /// <summary>
        /// Creates a link share of a file.
        /// </summary>
        /// <param name="syncPoint">The sync point associated with the file.</param>
        /// <param name="syncPath">The SyncPath of the file in the local file system.</param>
        /// <param name="usersEmail">The list of the user email addresses who will be allowed access.</param>
        /// <param name="companyGroupIds">The id's of the groups that are allowed access.</param>
        /// <param name="sendEmail">When true, the user will get an email from Dordalor with the generated link</param>
        /// <param name="vriSettingOn">Value indicating whether the visual reference is turned on for the shared file.</param>
        /// <param name="passwordSettingOn">Value indicating whether the password protection is turned on for the shared file.</param>
        /// <param name="expirationPolicy">The link expiration policy.</param>
        /// <param name="expiryInDays">The number of days before share expires.</param>
        /// <param name="irmProtectionOn">Value indicating whether the irm protection is turned on for the shared file.</param>
        /// <param name="role">The irm role applied to the shared file.</param>
        /// <returns>The URI of the landing page for accessing the shared file.</returns>
        public string ShareFile(SyncPoint syncPoint, SyncPath syncPath, IEnumerable<string> usersEmail = null, IEnumerable<Guid> companyGroupIds = null, SecureString passwordForSharedLink = null, string emailMessage = null, bool sendEmail = false,
            bool vriSettingOn = false, bool passwordSettingOn = false, ShareLinkExpirationPolicy expirationPolicy = ShareLinkExpirationPolicy.Disabled, int expiryInDays = 0, bool irmProtectionOn = false, IrmRoleType role = IrmRoleType.None,
            ShareLinkType shareType = ShareLinkType.Unknown, LinkPermissionType linkPermissionType = LinkPermissionType.None, ShareResourceType shareResourceType = ShareResourceType.Unknown)
        {
            if (syncPoint == null)
            {
                throw new ArgumentNullException(nameof(syncPoint));
            }

            if (null == syncPath)
            {
                throw new ArgumentNullException(nameof(syncPath));
            }

            // The link names the file by its sync point id and by a virtual path built from the
            // parent folder's virtual path plus the file's original name, normalized with
            // String.Normalize (Unicode form C). Empty user and group lists and an empty message
            // become null. The visual reference switch raises the link policy to IntendedOnly
            // unless the sync point is InternalOnly, which is kept. The password switch forces
            // Enabled; otherwise the sync point's policy applies.
            var link = new Link
            {
                SyncPointId = syncPoint.Id.Id,
                VirtualPath = PathUtil.CombineVirtualPath(PathUtil.GetVirtualPath(syncPoint, syncPath.ParentSyncPath), syncPath.OriginalName).Normalize(),
                Users = usersEmail != null && usersEmail.Any() ? usersEmail.Select(email => new User { EmailAddress = email }).ToArray() : null,
                Groups = companyGroupIds != null && companyGroupIds.Any() ? companyGroupIds.Select(id => new Rest.Group { Id = id }).ToArray() : null,
                Password = passwordForSharedLink,
                Message = !string.IsNullOrEmpty(emailMessage) ? emailMessage : null,
                ShareLinkPolicy = vriSettingOn && syncPoint.ShareLinkPolicy != ShareLinkPolicy.InternalOnly ? ShareLinkPolicy.IntendedOnly : syncPoint.ShareLinkPolicy,
                PasswordProtectPolicy = passwordSettingOn ? ShareLinkPasswordProtectedPolicy.Enabled : syncPoint.ShareLinkPasswordProtectedPolicy,
                LinkExpirationPolicy = expirationPolicy,
                LinkExpireInDays = expiryInDays,
                IrmRoleType = role,
                IsIrmProtected = irmProtectionOn,
                ShareType = shareType,
                LinkPermissionType = linkPermissionType,
                ShareResourceType = shareResourceType
            };

            Link generatedLink = null;
            StorageEndpoint storageEndpoint;
            // If requires authentication for storage, call storageEndpoint.service
            if (syncPoint.RequiresStorageAuthentication && serviceLocator.Sync.StorageEndpointSet.TryGetStorageEndpoint(syncPoint.StorageEndpointId, out storageEndpoint))
            {
                // Taken only when the sync point needs storage authentication and its endpoint is
                // known locally. The link then goes to the storage endpoint service instead of the
                // session, and this method neither catches nor logs failures on this path.
                generatedLink = serviceLocator.Sync.StorageEndpointWebServicesClient.GenerateSharedLink(storageEndpoint, link, sendEmail);
            }
            else
            {
                if (syncPoint.RequiresStorageAuthentication)
                {
                    // A sync point that needs storage authentication but whose endpoint is missing
                    // falls back to the regular session request after this warning.
                    log.WarnFormat(@"Requires Storage Authentication flag is set to True but the following storage endpoint is missing '{0}' ({1})", syncPoint.Name, syncPoint.StorageEndpointId);
                }
                try
                {
                    // One link is posted to the sync point's regional layer, and the first link
                    // returned is used.
                    generatedLink = serviceLocator.Sync.Session.PostLinks(syncPoint.Id.RegionalOrchestrationLayerId, new[] { link }, sendEmail)[0];
                }
                catch (PolicyProtectedShareException ex)
                {
                    // Both handlers log and rethrow the original exception, so callers see the
                    // same exception type.
                    log.Warn(string.Format("Cannot share the file '{0}' due to DLP policy triggered. File is flagged as {1}.", link.VirtualPath, ex.Type));
                    throw;
                }
                catch (Exception ex)
                {
                    log.Warn(@"An unknown error occurred while creating a share for this file. See error details.", ex);
                    throw;
                }
            }

            // The landing page URL is percent-encoded for a fixed set of characters before it is
            // returned.
            return ReplaceInvalidUrlCharacters(generatedLink.LandingPageUrl);
        }

        /// <summary>
        /// Runs a share action and converts its failures into CantShareException.
        /// CantShareException and CantCreateSyncpointException pass through unchanged, so checks
        /// inside the action keep their own status. A Forbidden WebErrorException is tested for the
        /// share limit, the DLP description, the AVS description and the unconfirmed email reason,
        /// in that order, falling back to NotAllowedByPolicy. A null result from the action is
        /// returned after a warning is logged.
        /// </summary>
        private SyncPoint ShareWithErrorHandling(SyncPath folderSyncPath, Func<SyncPoint> action)
        {
            try
            {
                var syncPoint = action.Invoke();
                if (syncPoint != null)
                {
                    log.Info($"Share operation has been completed. New syncpoint: {syncPoint}");
                }
                else
                {
                    log.Warn($"Share operation has been completed. Sycpoint for path was not found. SyncPath: {folderSyncPath}");
                }
                return syncPoint;
            }
            catch (CantShareException e)
            {
                // Just rethrow
                throw;
            }
            catch (CantCreateSyncpointException e)
            {
                // Just rethrow
                throw;
            }
            catch (WebErrorException we) when (we.StatusCode == HttpStatusCode.Forbidden)
            {
                // The first matching test wins; a Forbidden response that matches none of them
                // becomes NotAllowedByPolicy.
                if (we.IsShareLimitExceededException())
                {
                    throw new CantShareException(folderSyncPath, CanShareSyncPathStatus.LimitExceeded, we);
                }

                if (we.StatusDescription == SHARE_PROHIBITED_BY_DLP_STATUS_MESSAGE)
                {
                    throw new CantShareException(folderSyncPath, CanShareSyncPathStatus.DlpProtected, we);
                }

                if (we.StatusDescription == SHARE_PROHIBITED_BY_AVS_STATUS_MESSAGE)
                {
                    throw new CantShareException(folderSyncPath, CanShareSyncPathStatus.AvsProtected, we);
                }

                // The unconfirmed email reason is read from the response body and compared
                // case-insensitively, unlike the DLP and AVS tests, which compare the status
                // description exactly.
                if (we.TryGetHttpErrorFromResponse(out HttpError httpError) &&
                    string.Equals(httpError.ErrorReasonDescription, UNCONFIRMED_EMAIL_NOT_ALLOWED_ERROR_MESSAGE, StringComparison.InvariantCultureIgnoreCase))
                {
                    throw new CantShareException(folderSyncPath, CanShareSyncPathStatus.UnconfirmedUsersNotAllowed, we);
                }

                throw new CantShareException(folderSyncPath, CanShareSyncPathStatus.NotAllowedByPolicy, we);
            }
            catch (WebErrorException e)
            {
                // Comes after the filtered Forbidden handler, so only non-Forbidden
                // WebErrorException reaches here; it is reported as a network error, like a plain
                // WebException.
                throw new CantShareException(folderSyncPath, CanShareSyncPathStatus.NetworkError, e);
            }
            catch (WebException e)
            {
                throw new CantShareException(folderSyncPath, CanShareSyncPathStatus.NetworkError, e);
            }
            catch (Exception e)
            {
                // Any remaining exception type is reported as Unknown, with the original kept as
                // the inner exception.
                throw new CantShareException(folderSyncPath, CanShareSyncPathStatus.Unknown, e);
            }
        }

        /// <summary>
        /// Posts the participant list for an existing sync point and keeps only the returned
        /// participants that are not the owner, are explicit and have a nonzero permission.
        /// </summary>
        private SyncPoint ShareSyncPoint(SyncPoint syncPoint, IEnumerable<Participant> participants)
        {
            var validParticipants = serviceLocator.Sync.Session.PostSyncPointParticipants(syncPoint.Id, participants.ToRest().ToArray(), false)
                .Where(p => !p.IsOwner && p.IsExplicit && p.Permission != 0)
                .ToArray();

            var syncPointAfterShare = syncPoint;

            // The sync point is refreshed only when its shared state flips. Example: a sync point
            // not yet shared gets its first valid participant, or a shared one is left with none.
            // A failed refresh returns null, which ShareWithErrorHandling logs as a warning.
            if (validParticipants.Any() != syncPoint.Shared)
            {
                syncPointAfterShare = serviceLocator.Sync.SyncPointSet.RefreshSyncPoint(syncPoint);
                if (syncPointAfterShare == null)
                {
                    return null;
                }
            }

            // Only participants accepted by the server are authorized, converted to the model with
            // the sync point's regional layer id.
            if (validParticipants.Any())
            {
                AuthorizeParticipantsOnStorageEndpointIfRequired(syncPointAfterShare, validParticipants.ToModel(syncPointAfterShare.Id.RegionalOrchestrationLayerId));
            }

            return syncPointAfterShare;
        }

        /// <summary>
        /// Validates with the path CanShare, then takes one of three routes: create a new sync
        /// point when the path is outside all sync points, update participants when the path is a
        /// sync point root, or promote a tracked subfolder to its own sync point. All three routes
        /// run inside ShareWithErrorHandling.
        /// </summary>
        public SyncPoint ShareFolder(SyncPath folderPath, IEnumerable<Participant> participants)
        {
            var status = CanShare(folderPath, true, out var conflictingSyncPoint);
            if (!status.IsAny(CanShareSyncPathStatus.True, CanShareSyncPathStatus.DlpProtected, CanShareSyncPathStatus.AvsProtected))
                throw new CantShareException(folderPath, status, conflictingSyncPoint);

            return ShareWithErrorHandling(folderPath, () =>
            {
                // The sync point is looked up again here, so the route depends on the set as it is
                // when the action runs.
                var syncPoint = serviceLocator.Sync.SyncPointSet.GetImmediateSyncPointForPath(folderPath);

                if (syncPoint == null)
                {
                    var syncPointAfterCreate = serviceLocator.Sync.SyncPointStrategy.CreateSyncPoint(folderPath, true, participants);
                    // Here every participant passed in is authorized, not a server-filtered list
                    // as in ShareSyncPoint.
                    AuthorizeParticipantsOnStorageEndpointIfRequired(syncPointAfterCreate, participants);
                    return syncPointAfterCreate;
                }

                if (syncPoint.SyncPath == folderPath)
                {
                    return ShareSyncPoint(syncPoint, participants);
                }

                TrackedFolder trackedFolder;
                if (!serviceLocator.Cache.SyncDataCache.TryGetDirectory(folderPath, out trackedFolder))
                {
                    log.Error($"ShareFolder: SyncDataCache was unable to find tracker folder with provided path. Path: {folderPath}");
                    // CantShareException thrown here passes through ShareWithErrorHandling
                    // unchanged, so the caller sees NotFound or NotSubmitted.
                    throw new CantShareException(folderPath, CanShareSyncPathStatus.NotFound, (SyncPoint)null);
                }

                if (!trackedFolder.CloudFolderId.HasValue)
                {
                    log.Error($"ShareFolder: Folder hasn't been uploaded to the cloud yet. Folder: {folderPath}");
                    throw new CantShareException(folderPath, CanShareSyncPathStatus.NotSubmitted, (SyncPoint)null);
                }

                // The subfolder becomes a sync point under the containing one, named after the
                // folder's original name and bound to its cloud folder id.
                var folderDirectoryName = trackedFolder.SyncPath.OriginalName;
                var shareSyncPoint = serviceLocator.Sync.SyncPointSet.AddSubFolderAsSyncPoint(syncPoint.Id, folderDirectoryName,
                    trackedFolder.SyncPath, trackedFolder.CloudFolderId.Value, participants);
                AuthorizeParticipantsOnStorageEndpointIfRequired(shareSyncPoint, participants);
                return shareSyncPoint;
            });
        }

        /// <summary>
        /// Uses the same acceptance rule as ShareFolder but finds the sync point by id. An unknown
        /// id throws with NotFound before any server call, so syncPoint is non-null past the check.
        /// </summary>
        public SyncPoint ShareSyncPoint(SyncPointId syncPointId, IEnumerable<Participant> participants)
        {
            var status = CanShare(syncPointId, out var syncPoint, out var conflictingSyncPoint);
            if (!status.IsAny(CanShareSyncPathStatus.True, CanShareSyncPathStatus.DlpProtected, CanShareSyncPathStatus.AvsProtected))
                throw new CantShareException(syncPointId, status, conflictingSyncPoint);

            return ShareWithErrorHandling(syncPoint.SyncPath, () => ShareSyncPoint(syncPoint, participants)); ;
        }

        /// <summary>
        /// Loads syncpoint participatns from server.
        /// </summary>
        /// <param name="syncPointId">Sync point id</param>
        /// <param name="participants">list of participatnts associated with the sync point. The item is null in case when load is not successful.</param>
        /// <returns>value indicating whether operation finished successfully.</returns>
        public CanViewParticipantsResult TryGetSyncPointParticipants(SyncPointId syncPointId, out IEnumerable<Participant> participants)
        {
            // Fetches participants from the server and returns non-user participants first, then
            // users. Users are grouped by OriginalRolId: groups with a non-null key get fresh user
            // details from the users service, and the others are kept as they are. A forbidden
            // participants view returns NotAllowedByPolicy with null participants; every other
            // failure throws.
            try
            {
                // A null converted list becomes an empty array, so the grouping below always has a
                // sequence to work on.
                participants = serviceLocator.Sync.Session.GetSyncPointParticipants(syncPointId, false).ToModel(syncPointId.RegionalOrchestrationLayerId)?.ToArray() ?? new Participant[0];

                var resultParticipants = new List<Participant>(participants.Where(x => !x.IsUser));

                foreach (var g in participants.Where(x => x.IsUser).GroupBy(x => x.User.OriginalRolId))
                {
                    if (g.Key != null) // is external
                    {
                        // The service is queried once per group. Each returned user replaces the
                        // details of the first participant with the same id, and a user in the
                        // group that the service does not return is left out of the result.
                        foreach (var user in serviceLocator.Sync.UsersService.GetUsersById(g.Select(x => x.User.Id), syncPointId.RegionalOrchestrationLayerId))
                        {
                            var participant = participants.First(x => x.IsUser && x.User.Id == user.Id);

                            participant = participant.UpdateUser(new ParticipantUser(user));

                            resultParticipants.Add(participant);
                        }
                    }
                    else
                    {
                        // Users whose OriginalRolId is null keep the details the server returned.
                        resultParticipants.AddRange(g);
                    }
                }

                participants = resultParticipants.AsEnumerable();

                return CanViewParticipantsResult.True;
            }
            catch (WebException e)
            {
                participants = null;

                // A WebException is first checked against the local set: an id the client no
                // longer knows is reported as SyncPointNotFoundException, whatever the network
                // status.
                if (!this.serviceLocator.Sync.SyncPointSet.TryGetById(syncPointId, out var sp))
                {
                    throw new SyncPointNotFoundException(syncPointId);
                }
                else if (e.Status != WebExceptionStatus.UnknownError)
                {
                    // Any status other than UnknownError is treated as a network error.
                    log.Warn("The API call could not be completed as a result of a DNS error.");
                    throw new CantLoadSyncPointParticipantsException(sp, "Failed to load syncpoint participants due to network error. " + e.Message, CantLoadSyncPointParticipantsReason.NetworkError, e);
                }
                else
                {
                    // Only UnknownError reaches here, reported as Unexpected.
                    throw new CantLoadSyncPointParticipantsException(sp, "Failed to load syncpoint participants due to unexpected network error. " + e.Message, CantLoadSyncPointParticipantsReason.Unexpected, e);
                }
            }
            catch (WebErrorException e)
            {
                participants = null;
                // Only this exact Forbidden description counts as a normal outcome; every other
                // failure throws.
                if (e.StatusCode == HttpStatusCode.Forbidden && e.StatusDescription == PARTICIPANTS_VIEW_FORBIDDEN_STATUS_MESSAGE)
                {
                    log.Warn($"Failed to load syncpoint participants due to syncpoint policies. Syncpoint id: {syncPointId}", e);
                    return CanViewParticipantsResult.NotAllowedByPolicy;
                }
                else if (e.StatusCode == HttpStatusCode.NotFound && e.StatusDescription == LogRestFlowConstants.SYNCPOINT_NOT_FOUND_STATUS_MSG)
                {
                    // A not-found response carrying the known status message is reported as a
                    // missing sync point.
                    throw new SyncPointNotFoundException(syncPointId);
                }
                else
                {
                    throw new CantLoadSyncPointParticipantsException("Failed to load syncpoint participants due to unexpected error.", CantLoadSyncPointParticipantsReason.Unexpected, e);
                }
            }
        }

        /// <summary>
        /// Walks the fixed character list and replaces each occurrence with '%' plus its ASCII code
        /// in uppercase hex. Example: '{' (0x7B) becomes %7B and '"' (0x22) becomes %22. Every
        /// listed character is printable ASCII, so each code has two hex digits. Each character
        /// found is logged at error level.
        /// </summary>
        private string ReplaceInvalidUrlCharacters(string url)
        {
            var result = url;
            for (int i = 0; i < INVALID_URL_CHARACTERS.Length; i++)
            {
                var c = INVALID_URL_CHARACTERS[i];
                if (result.Contains(c))
                {
                    var characterText = new string(c, 1);
                    var utf8Value = Encoding.ASCII.GetBytes(characterText)[0];
                    var replacement = string.Format("%{0:X}", utf8Value);

                    log.ErrorFormat(@"Found UTF8-invalid character '{0}' in the returned landing page URL. Converting it to '{1}'", c, replacement);
                    result = result.Replace(characterText, replacement);
                }
            }
            return result;
        }

        /// <summary>
        /// Determines whether it is possible to share folder for the current user.
        /// </summary>
        /// <param name="folderSyncPath">The path to the folder.</param>
        /// <param name="recipient">The share recipient.</param>
        /// <returns>The CanAcceptShareStatus value determining the abbility to share folder.</returns>
        public CanAcceptFolderShareStatus CanAcceptFolderShare(SyncPath folderSyncPath, string recipient)
        {
            // A path inside a sync point is checked against that sync point's owner. Otherwise the
            // current user's registered email stands in as owner, and no sync point id is sent.
            var syncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPath(folderSyncPath);
            string ownerEmailAddress;
            if (syncPoint != null)
            {
                ownerEmailAddress = syncPoint.OwnerEmailAddress;
            }
            else
            {
                ownerEmailAddress = serviceLocator.Settings.RegistrySettings.Email;
            }

            return CanAcceptShare(ownerEmailAddress, recipient, syncPoint?.Id);
        }

        /// <summary>
        /// Determines whether it is possible to share folder for the current user.
        /// </summary>
        /// <param name="syncPointId">The sharing syncpoint id.</param>
        /// <param name="recipient">The share recipient.</param>
        /// <returns>The CanAcceptShareStatus value determining the abbility to share folder.</returns>
        public CanAcceptFolderShareStatus CanAcceptSyncPointShare(SyncPointId syncPointId, string recipient)
        {
            // An unknown id is answered with False without any server call.
            if (!serviceLocator.Sync.SyncPointSet.TryGetById(syncPointId, out var syncPoint))
            {
                return CanAcceptFolderShareStatus.False;
            }

            return CanAcceptShare(syncPoint.OwnerEmailAddress, recipient, syncPointId);
        }

        /// <summary>
        /// Asks the server for the current user's sharing rights toward the recipient. A recipient
        /// that parses as a Guid is sent as an external user id; anything else is sent as an email
        /// address.
        /// </summary>
        private CanAcceptFolderShareStatus CanAcceptShare(string ownerEmailAddress, string recipientEmailAddress, SyncPointId? syncPointId = null)
        {
            try
            {
                SharingRights sharingRights;
                if (Guid.TryParse(recipientEmailAddress, out var externalUserId))
                {
                    sharingRights = serviceLocator.Sync.Session.GetSharingRights(ownerEmailAddress,
                        serviceLocator.Settings.RegistrySettings.Email, externalUserId, syncPointId);
                }
                else
                {
                    sharingRights = serviceLocator.Sync.Session.GetSharingRights(ownerEmailAddress,
                        serviceLocator.Settings.RegistrySettings.Email, recipientEmailAddress, syncPointId);
                }

                // Read-only is tested first, so it takes precedence over IsShareable.
                if (true == sharingRights.IsReadonly)
                {
                    return CanAcceptFolderShareStatus.ReadOnly;
                }

                if (sharingRights.IsShareable)
                {
                    return CanAcceptFolderShareStatus.ReadWrite;
                }

                // Known error messages are mapped case-insensitively. Unknown messages, and a
                // non-shareable result without a message, both give False.
                if (!string.IsNullOrWhiteSpace(sharingRights.ErrorMessage))
                {
                    if (SYNCDRIVE_ONLY_ERROR_MESSAGE.Equals(sharingRights.ErrorMessage, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return CanAcceptFolderShareStatus.SyncdriveOnly;
                    }

                    if (PAID_ACCOUNTS_ONLY_ERROR_MESSAGE.Equals(sharingRights.ErrorMessage, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return CanAcceptFolderShareStatus.PaidAccountsOnly;
                    }

                    if (UNCONFIRMED_EMAIL_NOT_ALLOWED_ERROR_MESSAGE.Equals(sharingRights.ErrorMessage, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return CanAcceptFolderShareStatus.UnconfirmedUsersNotAllowed;
                    }

                    if (sharingRights.ErrorMessage.EndsWith(EXTERNAL_USERS_NOT_ALLOWED_ERROR_MESSAGE, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return CanAcceptFolderShareStatus.ExternalUsersNotAllowed;
                    }
                }

                return CanAcceptFolderShareStatus.False;
            }
            catch (Exception e)
            {
                log.Warn($"Cannot get folder shareable info for the user: {serviceLocator.Logger.ObfuscateEmail(recipientEmailAddress)}. Owner: {serviceLocator.Logger.ObfuscateEmail(ownerEmailAddress)}. Origin: {serviceLocator.Logger.ObfuscateEmail(serviceLocator.Settings.RegistrySettings.Email)}. Returns True", e);
            }

            return CanAcceptFolderShareStatus.ReadWrite;
        }

        /// <summary>
        /// Determines whether it is possible to share file for the current user.
        /// </summary>
        /// <param name="syncPath">The path to the file.</param>
        /// <param name="recipient">The share recipient.</param>
        /// <returns>The value determining the abbility to share file.</returns>
        public bool CanAcceptLinkShare(SyncPath syncPath, string recipient)
        {
            var isRecipientEmailAddress = false;
            // A file missing from the cache throws ArgumentException. A tracked file whose sync
            // point is unknown, or a failed rights query, yields true.
            if (serviceLocator.Cache.SyncDataCache.TryGetFile(syncPath, out var trackedFile))
            {
                if (serviceLocator.Sync.SyncPointSet.TryGetById(trackedFile.SyncPointId, out var syncPoint))
                {
                    try
                    {
                        SharingRights sharingRights;
                        if (Guid.TryParse(recipient, out var externalUserId))
                        {
                            sharingRights = serviceLocator.Sync.Session.GetSharingRights(syncPoint.OwnerEmailAddress,
                                serviceLocator.Settings.RegistrySettings.Email, externalUserId, syncPoint.Id);
                        }
                        else
                        {
                            isRecipientEmailAddress = true;
                            sharingRights = serviceLocator.Sync.Session.GetSharingRights(syncPoint.OwnerEmailAddress,
                                serviceLocator.Settings.RegistrySettings.Email, recipient, syncPoint.Id);
                        }

                        // Only IsShareable is consulted here; the read-only flag used for folders
                        // plays no part.
                        return sharingRights.IsShareable;
                    }
                    catch (Exception e)
                    {
                        if (isRecipientEmailAddress)
                        {
                            log.Warn($"Cannot get file shareable info for the user: {serviceLocator.Logger.ObfuscateEmail(recipient)}. File: {syncPath}. Returns True", e);
                        }
                        else
                        {
                            log.Warn($"Cannot get file shareable info for the user: {recipient}. File: {syncPath}. Returns True", e);
                        }
                    }
                }
                return true;
            }

            throw new ArgumentException($"Unable to find tracked file. SyncPath: {syncPath}");
        }

        /// <summary>
        /// Updates sync point resharing settings.
        /// </summary>
        /// <returns>Syncpoint with updated settings if operation is finished successfully,</returns>
        public SyncPoint UpdateSyncPointResharingSettings(SyncPoint syncPoint, SyncPointResharingPermission syncPointResharingPermission, bool notifyOnResharing)
        {
            // Only the owner may change resharing settings; anyone else gets a NotAnOwner
            // exception before anything is changed.
            if (!syncPoint.IsCurrentUserOwner)
            {
                var message = $"Syncpoint resharing settings can be changed only by syncpoint owner. Syncpoint: {syncPoint}";
                throw new CantChangeSyncPointResharingSettingsException(syncPoint, message, CantChangeSyncPointReshareSettingsReason.NotAnOwner, inner: null);
            }

            try
            {
                // The settings are applied through SetResharingSettings and the result is stored
                // with UpdateSyncPoint. The sync point is then read back from the set, so the
                // caller gets the stored instance.
                var updatedSyncpoint = syncPoint.SetResharingSettings(syncPointResharingPermission, notifyOnResharing);
                this.serviceLocator.Sync.SyncPointSet.UpdateSyncPoint(updatedSyncpoint);
                this.serviceLocator.Sync.SyncPointSet.TryGetById(syncPoint.Id, out var updatedSyncPoint);
                return updatedSyncPoint;
            }
            catch (WebException e) when (e.Status != WebExceptionStatus.ProtocolError)
            {
                // A WebException with ProtocolError does not match the filter and falls to the
                // general handler as Unknown; other WebException statuses are reported as
                // NetworkError.
                throw new CantChangeSyncPointResharingSettingsException(syncPoint, "Failed to change syncpoint resharing settings due to network error. " + e.Message, CantChangeSyncPointReshareSettingsReason.NetworkError, e);
            }
            catch (Exception e)
            {
                var message = $"Failed to change syncpoint resharing settings due unexpected error. Syncpoint: {syncPoint.ToString()}";
                throw new CantChangeSyncPointResharingSettingsException(syncPoint, message, CantChangeSyncPointReshareSettingsReason.Unknown, e);
            }
        }

        /// <summary>
        /// Returns two statuses, DLP then AVS, for the sync point's root folder. An unknown id
        /// gives NotApplicableUnknownList, and a sync point with neither policy enabled gives
        /// NotApplicableNoneList, both without a server call.
        /// </summary>
        public IEnumerable<PolicyProtectionStatus> GetSyncPointProtectionStatusForSharing(SyncPointId syncPointId)
        {
            if (!serviceLocator.Sync.SyncPointSet.TryGetById(syncPointId, out var syncPoint))
            {
                return PolicyProtectionStatus.NotApplicableUnknownList;
            }

            if (!syncPoint.DlpSettings.Enabled && !syncPoint.AvsSettings.Enabled)
            {
                return PolicyProtectionStatus.NotApplicableNoneList;
            }

            // The root folder is fetched from the server once and reused for both policy types.
            var folder = serviceLocator.Sync.Session.GetFolder(syncPoint.Id, syncPoint.RootFolderId, true, true);

            var dlpPolicyProtectionStatus = this.GetPolicyProtectionStatusForSharing(DasType.DLP, syncPoint, folder);

            var avsPolicyProtectionStatus = this.GetPolicyProtectionStatusForSharing(DasType.AVS, syncPoint, folder);

            return new List<PolicyProtectionStatus>
            {
                dlpPolicyProtectionStatus,
                avsPolicyProtectionStatus,
            };
        }

        /// <summary>
        /// Works like the sync point variant but for any folder path. The folder must also be
        /// tracked in the cache and have a cloud id; otherwise the result is
        /// NotApplicableUnknownList.
        /// </summary>
        public IEnumerable<PolicyProtectionStatus> GetFolderProtectionStatusForSharing(SyncPath syncPath)
        {
            var syncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPath(syncPath);
            if (syncPoint == null)
            {
                return PolicyProtectionStatus.NotApplicableUnknownList;
            }

            if (!syncPoint.DlpSettings.Enabled && !syncPoint.AvsSettings.Enabled)
            {
                return PolicyProtectionStatus.NotApplicableNoneList;
            }

            if (!serviceLocator.Cache.SyncDataCache.TryGetDirectory(syncPoint, syncPath, out var trackedFolder))
            {
                return PolicyProtectionStatus.NotApplicableUnknownList;
            }

            if (!trackedFolder.CloudFolderId.HasValue)
            {
                return PolicyProtectionStatus.NotApplicableUnknownList;
            }

            var folder = serviceLocator.Sync.Session.GetFolder(syncPoint.Id, trackedFolder.CloudFolderId.Value, true, true);

            var dlpPolicyProtectionStatus = this.GetPolicyProtectionStatusForSharing(DasType.DLP, syncPoint, folder);

            var avsPolicyProtectionStatus = this.GetPolicyProtectionStatusForSharing(DasType.AVS, syncPoint, folder);

            return new List<PolicyProtectionStatus>
            {
                dlpPolicyProtectionStatus,
                avsPolicyProtectionStatus,
            };
        }

        /// <summary>
        /// Maps the folder's scan result for one policy type to a protection state. A folder with
        /// no scan results, or none for this type, gives NotApplicable with state None.
        /// </summary>
        private PolicyProtectionStatus GetPolicyProtectionStatusForSharing(DasType dasType, SyncPoint syncPoint,
            Folder folder)
        {
            // If several results share one type, only the first counts.
            var folderScanResult = folder.DasScanResults?.FirstOrDefault(r => r.DasTypeId == dasType);
            if (folderScanResult == null)
            {
                return new PolicyProtectionStatus(dasType, DasScanResultType.NotApplicable, PolicyProtectionState.None
                );
            }

            // Scan results map to policy settings as follows: Sensitive to Restricted, Insensitive
            // to Unrestricted, and Unclassified to Unclassified.
            var dasPolicySettings = dasType == DasType.DLP ? syncPoint.DlpSettings : syncPoint.AvsSettings;
            switch (folderScanResult.DasScanResultType)
            {
                // Disallow gives Protected and Warn gives Warn; any other reaction falls to the
                // default with None. Example: a Sensitive folder whose Restricted reaction is Warn
                // fails this first guard and matches the Warn case below.
                case DasScanResultType.Sensitive
                    when dasPolicySettings.ShareFolder.Restricted == PolicyReaction.Disallow:
                case DasScanResultType.Insensitive
                    when dasPolicySettings.ShareFolder.Unrestricted == PolicyReaction.Disallow:
                case DasScanResultType.Unclassified
                    when dasPolicySettings.ShareFolder.Unclassified == PolicyReaction.Disallow:
                    return new PolicyProtectionStatus(dasType, folderScanResult.DasScanResultType,
                        PolicyProtectionState.Protected);
                case DasScanResultType.Sensitive
                    when dasPolicySettings.ShareFolder.Restricted == PolicyReaction.Warn:
                case DasScanResultType.Insensitive
                    when dasPolicySettings.ShareFolder.Unrestricted == PolicyReaction.Warn:
                case DasScanResultType.Unclassified
                    when dasPolicySettings.ShareFolder.Unclassified == PolicyReaction.Warn:
                    return new PolicyProtectionStatus(dasType, folderScanResult.DasScanResultType,
                        PolicyProtectionState.Warn);
                default: return new PolicyProtectionStatus(dasType, folderScanResult.DasScanResultType, PolicyProtectionState.None
                );
            }
        }

        /// <summary>
        /// Does nothing unless the sync point's storage endpoint is known and requires storage
        /// authentication. Any failure is wrapped as CantShareException with Unknown, which
        /// ShareWithErrorHandling passes through unchanged.
        /// </summary>
        private void AuthorizeParticipantsOnStorageEndpointIfRequired(SyncPoint syncPoint, IEnumerable<Participant> participants)
        {
            if (serviceLocator.Sync.StorageEndpointSet.TryGetStorageEndpoint(syncPoint.StorageEndpointId,
                    out var storageEndpoint)
                && storageEndpoint.RequiresStorageAuthentication)
            {
                try
                {
                    this.serviceLocator.Sync.StorageEndpointWebServicesClient.AuthorizeExternalParticipants(
                        storageEndpoint, syncPoint.Id, participants);
                }
                catch (Exception e)
                {
                    throw new CantShareException(syncPoint, CanShareSyncPathStatus.Unknown, e);
                }
            }
        }
    }
}
