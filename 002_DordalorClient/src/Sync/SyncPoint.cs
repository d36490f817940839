using System;
using System.Diagnostics;
using Dordalor.Client.Cache;
using Dordalor.Client.Rest;

namespace Dordalor.Client.Sync
{
    /// <summary>
    /// A folder of the cloud account that the client may map on this machine: its id, owner,
    /// policies, and where and how it is mapped. Instances never change; each Set method returns a
    /// changed copy, which the sync point set then stores.
    /// </summary>
    [DebuggerDisplay("{Name}, Id = {Id}")]
    public class SyncPoint
    {
        public SyncPoint(
            SyncPointId id,
            SyncPointType type,
            string name,
            string displayName,
            long rootFolderId,
            Guid storageEndpointId,
            Guid eventServerId,
            SyncPath syncPath,
            SyncPointState state,
            SharingPermission permission,
            SharingPermission effectivePermission,
            bool downloadEnabled,
            bool shared,
            RemoteWipeSyncpointPolicy remoteWipeSyncpointPolicy,
            Guid ownerId,
            string ownerEmailAddress,
            string ownerFirstName,
            string ownerLastName,
            Guid ownerCompanyId,
            string ownerCompanyName,
            bool isCurrentUserOwner,
            bool requiresStorageAuthentication,
            bool isAuthenticated,
            bool requiresCertificate,
            bool isCertificateProvided,
            bool isIrmEnabled,
            SharedFolderResharingPolicy resharingPolicy,
            ShareLinkPolicy shareLinkPolicy,
            ShareLinkPasswordProtectedPolicy shareLinkPasswordProtectedPolicy,
            ShareLinkPasswordComplexity shareLinkPasswordComplexity,
            int shareLinkPasswordLength,
            StoragePasswordComplexityPolicy storagePasswordComplexityPolicy,
            int passwordComplexityOptionsMinimumLength,
            int? passwordComplexityOptionsMaximumLength,
            StoragePasswordPolicy storagePasswordPolicy,
            ShareLinkExpirationPolicy shareLinkExpirationPolicy,
            int shareLinkExpireInDays,
            SFSCreationPolicy sfsCreationPolicy,
            long? syncPointSize,
            SyncPointId? parentId,
            string virtualPath,
            SyncPointCapabilities capabilities,
            SyncPointResharingPermission resharingPermission,
            bool? notifyAboutResharing,
            WopiPolicy ownerWopiPolicy)
        {
            Id = id;
            Type = type;
            Name = name;
            DisplayName = displayName;
            RootFolderId = rootFolderId;
            StorageEndpointId = storageEndpointId;
            EventServerId = eventServerId;
            SyncPath = syncPath;
            State = state;
            Permission = permission;
            EffectivePermission = effectivePermission;
            DownloadEnabled = downloadEnabled;
            Shared = shared;
            RemoteWipeSyncpointPolicy = remoteWipeSyncpointPolicy;
            OwnerId = ownerId;
            OwnerEmailAddress = ownerEmailAddress;
            OwnerFirstName = ownerFirstName;
            OwnerLastName = ownerLastName;
            OwnerCompanyId = ownerCompanyId;
            OwnerCompanyName = ownerCompanyName;
            IsCurrentUserOwner = isCurrentUserOwner;
            RequiresStorageAuthentication = requiresStorageAuthentication;
            IsAuthenticated = isAuthenticated;
            RequiresCertificate = requiresCertificate;
            IsCertificateProvided = isCertificateProvided;
            IsIrmEnabled = isIrmEnabled;
            ResharingPolicy = resharingPolicy;
            ShareLinkPolicy = shareLinkPolicy;
            ShareLinkPasswordProtectedPolicy = shareLinkPasswordProtectedPolicy;
            ShareLinkPasswordComplexity = shareLinkPasswordComplexity;
            ShareLinkPasswordLength = shareLinkPasswordLength;
            StoragePasswordComplexityPolicy = storagePasswordComplexityPolicy;
            PasswordComplexityOptionsMinimumLength = passwordComplexityOptionsMinimumLength;
            PasswordComplexityOptionsMaximumLength = passwordComplexityOptionsMaximumLength;
            StoragePasswordPolicy = storagePasswordPolicy;
            ShareLinkExpirationPolicy = shareLinkExpirationPolicy;
            ShareLinkExpireInDays = shareLinkExpireInDays;
            SFSCreationPolicy = sfsCreationPolicy;
            SyncPointSize = syncPointSize;
            ParentId = parentId;
            VirtualPath = virtualPath;
            Capabilities = capabilities;
            ResharingPermission = resharingPermission;
            NotifyAboutResharing = notifyAboutResharing;
            OwnerWopiPolicy = ownerWopiPolicy;
        }

        public SyncPointId Id { get; }
        public SyncPointType Type { get; private set; }
        public string Name { get; private set; }
        public string DisplayName { get; }
        public long RootFolderId { get; }
        public Guid StorageEndpointId { get; }
        public Guid EventServerId { get; }

        /// <summary>
        /// Where the sync point is mapped; null while it is unmapped.
        /// </summary>
        public SyncPath SyncPath { get; private set; }

        /// <summary>
        /// The mapped path as a string, or null while unmapped.
        /// </summary>
        public string Path
        {
            get { return SyncPath == null ? null : SyncPath.CalculateOriginalPath(); }
        }

        public SyncPointState State { get; private set; }
        public SharingPermission Permission { get; }
        public SharingPermission EffectivePermission { get; }
        public bool DownloadEnabled { get; }
        public bool Shared { get; }
        public RemoteWipeSyncpointPolicy RemoteWipeSyncpointPolicy { get; }
        public Guid OwnerId { get; }
        public string OwnerEmailAddress { get; }
        public string OwnerFirstName { get; }
        public string OwnerLastName { get; }
        public Guid OwnerCompanyId { get; }
        public string OwnerCompanyName { get; }
        public bool IsCurrentUserOwner { get; }
        public bool RequiresStorageAuthentication { get; }
        public bool IsAuthenticated { get; }
        public bool RequiresCertificate { get; }
        public bool IsCertificateProvided { get; }
        public bool IsIrmEnabled { get; }
        public SharedFolderResharingPolicy ResharingPolicy { get; }
        public ShareLinkPolicy ShareLinkPolicy { get; }
        public ShareLinkPasswordProtectedPolicy ShareLinkPasswordProtectedPolicy { get; }
        public ShareLinkPasswordComplexity ShareLinkPasswordComplexity { get; }
        public int ShareLinkPasswordLength { get; }
        public StoragePasswordComplexityPolicy StoragePasswordComplexityPolicy { get; }
        public int PasswordComplexityOptionsMinimumLength { get; }
        public int? PasswordComplexityOptionsMaximumLength { get; }
        public StoragePasswordPolicy StoragePasswordPolicy { get; }
        public ShareLinkExpirationPolicy ShareLinkExpirationPolicy { get; }
        public int ShareLinkExpireInDays { get; }
        public SFSCreationPolicy SFSCreationPolicy { get; }
        public long? SyncPointSize { get; }
        public SyncPointId? ParentId { get; }
        public string VirtualPath { get; }
        public SyncPointCapabilities Capabilities { get; }
        public SyncPointResharingPermission ResharingPermission { get; private set; }
        public bool? NotifyAboutResharing { get; private set; }
        public WopiPolicy OwnerWopiPolicy { get; }

        /// <summary>
        /// Time of the last news feed poll, as the server gave it; null before the first poll.
        /// </summary>
        public string LastPollUtc { get; private set; }

        /// <summary>
        /// Explicitly mapped, on the local disk or in the drive.
        /// </summary>
        public bool Mapped
        {
            get { return State.IsMapped(); }
        }

        /// <summary>
        /// A read-only participant may not change the content.
        /// </summary>
        public bool CanWrite
        {
            get { return EffectivePermission != SharingPermission.ReadOnly; }
        }

        /// <summary>
        /// The owner may always share. Anyone else only while the folder's resharing policy allows
        /// it and they were given a resharing permission.
        /// </summary>
        public bool CanShare
        {
            get
            {
                return IsCurrentUserOwner
                       || (ResharingPolicy != SharedFolderResharingPolicy.DisallowAll
                           && ResharingPermission != SyncPointResharingPermission.None);
            }
        }

        public bool IsRemoteWipeRequired
        {
            get { return RemoteWipeSyncpointPolicy == RemoteWipeSyncpointPolicy.Enabled; }
        }

        public SyncPoint SetState(SyncPointState state, SyncPath syncPath)
        {
            var copy = Copy();
            copy.State = state;
            copy.SyncPath = syncPath;
            return copy;
        }

        /// <summary>
        /// A new name; a mapped path keeps its parent and takes the new name.
        /// </summary>
        public SyncPoint SetName(string name)
        {
            var copy = Copy();
            copy.Name = name;
            if (SyncPath != null && SyncPath.ParentSyncPath != null)
            {
                copy.SyncPath = SyncPath.ParentSyncPath.Append(name);
            }
            return copy;
        }

        public SyncPoint Rename(string newName)
        {
            return SetName(newName);
        }

        public SyncPoint SetType(SyncPointType type)
        {
            var copy = Copy();
            copy.Type = type;
            return copy;
        }

        public SyncPoint SetResharingSettings(SyncPointResharingPermission resharingPermission, bool? notifyAboutResharing)
        {
            var copy = Copy();
            copy.ResharingPermission = resharingPermission;
            copy.NotifyAboutResharing = notifyAboutResharing;
            return copy;
        }

        public SyncPoint SetLastPollUtc(string lastPollUtc)
        {
            var copy = Copy();
            copy.LastPollUtc = lastPollUtc;
            return copy;
        }

        private SyncPoint Copy()
        {
            return (SyncPoint)MemberwiseClone();
        }

        public override string ToString()
        {
            return string.Format("{0} (Id = {1}, State = {2})", Name, Id, State);
        }
    }
}
