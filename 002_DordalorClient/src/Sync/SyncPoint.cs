using System;
using System.Collections.Generic;
using System.Linq;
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
            IEnumerable<Tag> tags,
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
            PasswordComplexityOptions passwordComplexityOptions,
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
            SyncPointPolicySettings dlpSettings,
            SyncPointPolicySettings avsSettings,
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
            // The tags are copied into a new array, so later changes to the caller's sequence
            // never show here. A null sequence gives an empty collection, so Tags is never null.
            Tags = tags == null ? new Tag[0] : tags.ToArray();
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
            PasswordComplexityOptions = passwordComplexityOptions;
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
            DlpSettings = dlpSettings;
            AvsSettings = avsSettings;
            ResharingPermission = resharingPermission;
            NotifyAboutResharing = notifyAboutResharing;
            OwnerWopiPolicy = ownerWopiPolicy;
        }

        /// <summary>
        /// From the server's form. The server does not know where this machine maps the sync
        /// point, so a new one starts unmapped; the sync point set keeps the local state and path
        /// of the ones it already holds. Its tags come from the extended metadata service.
        /// </summary>
        public SyncPoint(Rest.SyncPoint r, Guid? currentUserId = null, IEnumerable<Tag> tags = null)
            : this(new SyncPointId(r.Id, r.RegionalOrchestrationLayerId), r.Type, r.Name, r.Name, r.RootFolderId,
                r.StorageEndpointId, r.EventServerId, null, SyncPointState.Unmapped, r.Permission,
                r.EffectivePermission, r.DownloadEnabled, r.Shared, r.RemoteWipeSyncpointPolicy, r.OwnerId,
                r.OwnerEmailAddress, r.OwnerFirstName, r.OwnerLastName, r.OwnerCompanyId, r.OwnerCompanyName, tags, currentUserId == r.OwnerId,
                r.RequiresStorageAuthentication, r.IsAuthenticated, false, false, r.IsIrmEnabled, r.ResharingPolicy,
                r.ShareLinkPolicy, default(ShareLinkPasswordProtectedPolicy), default(ShareLinkPasswordComplexity), 0,
                r.StoragePasswordComplexityPolicy,
                r.StoragePasswordComplexity == null ? default(PasswordComplexityOptions) : r.StoragePasswordComplexity.Options,
                r.StoragePasswordComplexity == null ? 0 : r.StoragePasswordComplexity.MinimumLength,
                r.StoragePasswordComplexity == null ? null : r.StoragePasswordComplexity.MaximumLength,
                r.StoragePasswordPolicy, r.ShareLinkExpirationPolicy,
                r.ShareLinkExpireInDays, r.SFSCreationPolicy, r.SyncpointSize,
                r.ParentId.HasValue ? new SyncPointId(r.ParentId.Value, r.RegionalOrchestrationLayerId) : (SyncPointId?)null,
                r.VirtualPath,
                // The server's form names no file locking switch: locking is offered, and a server
                // that has it switched off refuses the lock ("Feature Not Enabled").
                new SyncPointCapabilities(SyncpointMappingType.Local | SyncpointMappingType.DordalorDrive, false, true, true, true, false),
                new SyncPointPolicySettings((Serialized.SyncPointPolicySetting)null), new SyncPointPolicySettings((Serialized.SyncPointPolicySetting)null),
                default(SyncPointResharingPermission), null, default(WopiPolicy))
        {
        }

        /// <summary>
        /// Restores a sync point from its stored form. A null stored path gives a null SyncPath.
        /// </summary>
        public SyncPoint(Serialized.SyncPoint sp, bool isCurrentUserOwner = false)
            : this(new SyncPointId(sp.Id, sp.RegionalOrchestrationLayerId), sp.Type, sp.Name, sp.DisplayName,
                sp.RootFolderId, sp.StorageEndpointId, sp.EventServerId,
                sp.Path == null ? null : new SyncPath(sp.Path), sp.State, sp.Permission, sp.EffectivePermission,
                sp.DownloadEnabled, sp.Shared, sp.RemoteWipeSyncpointPolicy, sp.OwnerId, sp.OwnerEmailAddress,
                sp.OwnerFirstName, sp.OwnerLastName, sp.OwnerCompanyId, sp.OwnerCompanyName, null, isCurrentUserOwner,
                sp.RequiresStorageAuthentication, sp.IsAuthenticated, sp.RequiresCertificate,
                sp.IsCertificateProvided, sp.IsIrmEnabled, sp.ResharingPolicy, sp.ShareLinkPolicy,
                sp.ShareLinkPasswordProtectedPolicy, sp.ShareLinkPasswordComplexity, sp.ShareLinkPasswordLength,
                sp.StoragePasswordComplexityPolicy,
                sp.StoragePasswordComplexity == null ? default(PasswordComplexityOptions) : sp.StoragePasswordComplexity.Options,
                sp.StoragePasswordComplexity == null ? 0 : sp.StoragePasswordComplexity.MinimumLength,
                sp.StoragePasswordComplexity == null ? null : sp.StoragePasswordComplexity.MaximumLength,
                sp.StoragePasswordPolicy, sp.ShareLinkExpirationPolicy,
                sp.ShareLinkExpireInDays, sp.SFSCreationPolicy, sp.SyncpointSize,
                sp.ParentId.HasValue ? new SyncPointId(sp.ParentId.Value, sp.RegionalOrchestrationLayerId) : (SyncPointId?)null,
                sp.VirtualPath, new SyncPointCapabilities(sp.Capabilities), new SyncPointPolicySettings(sp.DlpSettings),
                new SyncPointPolicySettings(sp.AvsSettings), sp.ResharingPermission, sp.NotifyAboutResharing,
                sp.OwnerWopiPolicy)
        {
        }

        public SyncPointId Id { get; }
        /// <summary>
        /// A private setter, so only the Set methods change it, and only on their copies.
        /// </summary>
        public SyncPointType Type { get; private set; }
        /// <summary>
        /// Changed only through SetName, which also moves the mapped path; DisplayName stays as it
        /// was.
        /// </summary>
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
            // Worked out again on each read rather than stored, so it follows SyncPath.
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
        public IReadOnlyCollection<Tag> Tags { get; }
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
        public PasswordComplexityOptions PasswordComplexityOptions { get; }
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
        public SyncPointPolicySettings DlpSettings { get; }
        public SyncPointPolicySettings AvsSettings { get; }
        /// <summary>
        /// Changed only through SetResharingSettings, together with NotifyAboutResharing.
        /// </summary>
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
            // This follows State alone, not whether SyncPath is set.
            get { return State.IsMapped(); }
        }

        /// <summary>
        /// A read-only participant may not change the content.
        /// </summary>
        public bool CanWrite
        {
            // Any permission other than ReadOnly counts as writable, including a default or
            // unlisted value.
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
                // The owner may share whatever the policy says. For others, both conditions must
                // hold: any resharing policy other than DisallowAll and any resharing permission
                // other than None.
                return IsCurrentUserOwner
                       || (ResharingPolicy != SharedFolderResharingPolicy.DisallowAll
                           && ResharingPermission != SyncPointResharingPermission.None);
            }
        }

        public bool IsRemoteWipeRequired
        {
            // Only the Enabled value requires a wipe; every other policy value gives false.
            get { return RemoteWipeSyncpointPolicy == RemoteWipeSyncpointPolicy.Enabled; }
        }

        /// <summary>
        /// State and path are replaced together in one copy so that they stay in step. Nothing here
        /// checks that a mapped state comes with a non-null path. Mapped reads only State.
        /// </summary>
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
            // An unmapped sync point keeps its null path. A path without a parent keeps its old
            // value; only the name changes.
            if (SyncPath != null && SyncPath.ParentSyncPath != null)
            {
                // The path is rebuilt from the old parent, so a path under P becomes P with the
                // new name appended.
                copy.SyncPath = SyncPath.ParentSyncPath.Append(name);
            }
            return copy;
        }

        /// <summary>
        /// The same as SetName, including the move of a mapped path.
        /// </summary>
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

        /// <summary>
        /// The poll time is kept in memory only. ToSerialized does not write it, so a restored sync
        /// point starts with null.
        /// </summary>
        public SyncPoint SetLastPollUtc(string lastPollUtc)
        {
            var copy = Copy();
            copy.LastPollUtc = lastPollUtc;
            return copy;
        }

        /// <summary>
        /// Every Set method goes through this, so the original instance is never changed.
        /// </summary>
        private SyncPoint Copy()
        {
            // A shallow copy: the copy shares Tags, SyncPath, Capabilities and the policy settings
            // with the original, and keeps LastPollUtc. This works only while nothing changes
            // those shared objects after construction.
            return (SyncPoint)MemberwiseClone();
        }

        public Serialized.SyncPoint ToSerialized()
        {
            // LastPollUtc, Tags and IsCurrentUserOwner are not written. A sync point restored from
            // this form has no tags and a null LastPollUtc, and its ownership comes from the
            // restoring constructor's argument. StoragePasswordComplexity is always written. Read
            // back with default options, minimum 0 and maximum null, it restores the same values
            // as a missing one.
            return new Serialized.SyncPoint
            {
                Id = Id.Id,
                RegionalOrchestrationLayerId = Id.RegionalOrchestrationLayerId,
                ParentId = ParentId.HasValue ? ParentId.Value.Id : (long?)null,
                Type = Type,
                Permission = Permission,
                EffectivePermission = EffectivePermission,
                Name = Name,
                DisplayName = DisplayName,
                StorageEndpointId = StorageEndpointId,
                EventServerId = EventServerId,
                Path = Path,
                State = State,
                DownloadEnabled = DownloadEnabled,
                RootFolderId = RootFolderId,
                Shared = Shared,
                RequiresStorageAuthentication = RequiresStorageAuthentication,
                IsAuthenticated = IsAuthenticated,
                RemoteWipeSyncpointPolicy = RemoteWipeSyncpointPolicy,
                ResharingPolicy = ResharingPolicy,
                ShareLinkPolicy = ShareLinkPolicy,
                ShareLinkPasswordProtectedPolicy = ShareLinkPasswordProtectedPolicy,
                ShareLinkPasswordComplexity = ShareLinkPasswordComplexity,
                ShareLinkPasswordLength = ShareLinkPasswordLength,
                StoragePasswordComplexityPolicy = StoragePasswordComplexityPolicy,
                StoragePasswordComplexity = new StoragePasswordComplexity
                {
                    Options = PasswordComplexityOptions,
                    MinimumLength = PasswordComplexityOptionsMinimumLength,
                    MaximumLength = PasswordComplexityOptionsMaximumLength
                },
                OwnerEmailAddress = OwnerEmailAddress,
                OwnerFirstName = OwnerFirstName,
                OwnerLastName = OwnerLastName,
                OwnerId = OwnerId,
                OwnerCompanyId = OwnerCompanyId,
                OwnerCompanyName = OwnerCompanyName,
                StoragePasswordPolicy = StoragePasswordPolicy,
                ShareLinkExpirationPolicy = ShareLinkExpirationPolicy,
                ShareLinkExpireInDays = ShareLinkExpireInDays,
                SFSCreationPolicy = SFSCreationPolicy,
                IsIrmEnabled = IsIrmEnabled,
                SyncpointSize = SyncPointSize,
                VirtualPath = VirtualPath,
                Capabilities = Capabilities == null ? null : Capabilities.ToSerialized(),
                DlpSettings = DlpSettings == null ? null : DlpSettings.ToSerialized(),
                AvsSettings = AvsSettings == null ? null : AvsSettings.ToSerialized(),
                RequiresCertificate = RequiresCertificate,
                IsCertificateProvided = IsCertificateProvided,
                ResharingPermission = ResharingPermission,
                NotifyAboutResharing = NotifyAboutResharing,
                OwnerWopiPolicy = OwnerWopiPolicy
            };
        }

        /// <summary>
        /// Compares every public property with the other sync point's, collections item by item.
        /// The names of the properties that differ come back in changedProperties, which is null
        /// when none differ.
        /// </summary>
        public bool DeepCompare(SyncPoint other, out List<string> changedProperties)
        {
            changedProperties = null;
            // Computed properties are included, so they are compared too. Path, Mapped, CanWrite
            // and CanShare can be reported next to the stored property they come from, for example
            // both SyncPath and Path when the mapping moves.
            foreach (var property in typeof(SyncPoint).GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
            {
                // Indexers are skipped because GetValue without index arguments would throw for
                // them.
                if (property.GetIndexParameters().Length > 0)
                {
                    continue;
                }

                var value = property.GetValue(this);
                // A null other yields null for every property. Id is a struct and boxes to a
                // non-null value, so a null other always counts as changed and the method returns
                // false.
                var otherValue = other == null ? null : property.GetValue(other);
                var sequence = value as System.Collections.IEnumerable;
                var otherSequence = otherValue as System.Collections.IEnumerable;
                // Strings are enumerable but are compared whole with Equals rather than char by
                // char. Other collections match only when they have the same items, compared with
                // Equals, in the same order.
                bool same = sequence != null && otherSequence != null && !(value is string)
                    ? sequence.Cast<object>().SequenceEqual(otherSequence.Cast<object>())
                    : Equals(value, otherValue);
                if (!same)
                {
                    (changedProperties ?? (changedProperties = new List<string>())).Add(property.Name);
                }
            }
            // True means no property differs. changedProperties is then left null, not empty.
            return changedProperties == null;
        }

        public override string ToString()
        {
            return string.Format("{0} (Id = {1}, State = {2})", Name, Id, State);
        }
    }
}
