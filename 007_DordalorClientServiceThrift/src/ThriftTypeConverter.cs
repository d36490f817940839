/*
 * Converts values in both directions between the client's own types and the generated types in
 * Dordalor.Client.Service.Thrift.Generated, so they can cross the Thrift service boundary. Most
 * conversions come in pairs: a ToThrift… method builds the generated message, and a ToClient…
 * method rebuilds the client object from it. All members are static and most are extension methods
 * on one class with no fields, so there is no shared state and no required call order. Larger
 * types are built from the smaller converters. A sync point uses the id, tag and mapping-type
 * converters, and the event arguments reuse the quota, storage endpoint and sync point converters.
 * Enums cross through EnumConverter, GUIDs travel as byte arrays, optional scalars travel in small
 * wrapper messages, and client fields that the message lacks get fixed values on the way back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Xml;
using Dordalor.Client.OS;
using Dordalor.Client.Rest;
using Dordalor.Client.Rest.DAS;
using Dordalor.Client.Service.Thrift.Generated;
using Dordalor.Client.WOPI;
using ClientAutoUpdatePolicy = Dordalor.Client.Rest.ClientAutoUpdatePolicy;
using ClientPreconfiguredPolicy = Dordalor.Client.Rest.ClientPreconfiguredPolicy;
using DesktopShareLinkFlowPolicy = Dordalor.Client.Rest.DesktopShareLinkFlowPolicy;
using IncludeOwnerInFolderNamePolicy = Dordalor.Client.Rest.IncludeOwnerInFolderNamePolicy;
using Policy = Dordalor.Client.Policy;
using SecureString = System.Security.SecureString;
using ShareLinkExpirationPolicy = Dordalor.Client.Rest.ShareLinkExpirationPolicy;
using ShareLinkPasswordComplexity = Dordalor.Client.Rest.ShareLinkPasswordComplexity;
using ShareLinkPasswordProtectedPolicy = Dordalor.Client.Rest.ShareLinkPasswordProtectedPolicy;
using ShareLinkPolicy = Dordalor.Client.Rest.ShareLinkPolicy;
using StoragePasswordComplexityPolicy = Dordalor.Client.Rest.StoragePasswordComplexityPolicy;
using StoragePasswordPolicy = Dordalor.Client.Rest.StoragePasswordPolicy;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;
using SyncPointId = Dordalor.Client.Sync.SyncPointId;
using SyncPointState = Dordalor.Client.Sync.SyncPointState;
using SyncpointMappingType = Dordalor.Client.Rest.SyncpointMappingType;
using TransferItem = Dordalor.Client.Service.Thrift.Generated.TransferItem;
using WopiPolicy = Dordalor.Client.Rest.WopiPolicy;
using AccountStatus = Dordalor.Client.Rest.AccountStatus;
using DasScanResultType = Dordalor.Client.Rest.DAS.DasScanResultType;
using DasType = Dordalor.Client.Rest.DAS.DasType;
using FileLockTriggeringAction = Dordalor.Client.Service.Thrift.Generated.FileLockTriggeringAction;
using SharingPermission = Dordalor.Client.Rest.SharingPermission;
using SyncPath = Dordalor.Client.Cache.SyncPath;
using SyncPointResharingPermission = Dordalor.Client.Rest.SyncPointResharingPermission;
using WopiFileLockCase = Dordalor.Client.WOPI.WopiFileLockCase;
using WopiOpenFileAction = Dordalor.Client.WOPI.WopiOpenFileAction;
using BandwidthRestrictionDownloadPolicy = Dordalor.Client.Rest.BandwidthRestrictionDownloadPolicy;
using BandwidthRestrictionPolicy = Dordalor.Client.Rest.BandwidthRestrictionPolicy;
using BandwidthRestrictionUploadPolicy = Dordalor.Client.Rest.BandwidthRestrictionUploadPolicy;
using DesktopFolderVisibilityPolicy = Dordalor.Client.Rest.DesktopFolderVisibilityPolicy;
using DesktopOpenInOfficeOnlinePolicy = Dordalor.Client.Rest.DesktopOpenInOfficeOnlinePolicy;
using RemoteWipeEndpointPolicy = Dordalor.Client.Rest.RemoteWipeEndpointPolicy;
using RemoteWipeSyncpointPolicy = Dordalor.Client.Rest.RemoteWipeSyncpointPolicy;
using SFSCreationPolicy = Dordalor.Client.Rest.SFSCreationPolicy;
using SharedFolderResharingPolicy = Dordalor.Client.Rest.SharedFolderResharingPolicy;
using SilentOnboardDefaultLocationPolicy = Dordalor.Client.Rest.SilentOnboardDefaultLocationPolicy;
using SilentOnboardDisplayCustomFolderScreenPolicy = Dordalor.Client.Rest.SilentOnboardDisplayCustomFolderScreenPolicy;
using SilentOnboardDisplayMachineScreenPolicy = Dordalor.Client.Rest.SilentOnboardDisplayMachineScreenPolicy;
using SilentOnboardDisplayTutorialScreensPolicy = Dordalor.Client.Rest.SilentOnboardDisplayTutorialScreensPolicy;
using SilentOnboardMacDefaultLocationPolicy = Dordalor.Client.Rest.SilentOnboardMacDefaultLocationPolicy;
using SilentOnboardPolicy = Dordalor.Client.Rest.SilentOnboardPolicy;
using SilentOnboardWinDefaultLocationPolicy = Dordalor.Client.Rest.SilentOnboardWinDefaultLocationPolicy;
using OriginalPermission = Dordalor.Client.Service.Thrift.Generated.OriginalPermission;

namespace Dordalor.Client.Service.Thrift
{
    // The generated types, not the client's of the same names in Dordalor.Client.Service.
    using FileLockEventArgs = Dordalor.Client.Service.Thrift.Generated.FileLockEventArgs;
    using FileLockRequestEventArgs = Dordalor.Client.Service.Thrift.Generated.FileLockRequestEventArgs;
    using IncludePathMessage = Dordalor.Client.Service.Thrift.Generated.IncludePathMessage;
    using TransferItem = Dordalor.Client.Service.Thrift.Generated.TransferItem;
    /// <summary>
    /// Has no fields; every member is static, and most are extension methods, so callers on either
    /// side of the service boundary can write value.ToThrift…() or message.ToClient…() directly.
    /// Nothing here caches or remembers earlier conversions: each call builds new objects from its
    /// argument alone.
    /// </summary>
    public static class ThriftTypeConverter
    {
        /// <summary>
        /// Always returns a wrapper, even for a null sync point. ToThriftSyncPoint maps null to
        /// null, so in that case the wrapper exists but its SyncPoint is null.
        /// ToClientSyncPoint(NullableSyncPoint) is the reverse and turns that inner null back into
        /// a null client sync point.
        /// </summary>
        public static NullableSyncPoint ToThriftNullableSyncPoint(this SyncPoint clientSyncPoint)
        {
            return new NullableSyncPoint {SyncPoint = ToThriftSyncPoint(clientSyncPoint)};
        }
        
        /// <summary>
        /// Copies every field of the client sync point into a new generated SyncPoint. Scalars and
        /// strings are copied as they are, and enums go through EnumConverter with the client enum
        /// as source. Guid fields become byte arrays with ToByteArray, and nested values use the
        /// id, tag, mapping-type and wrapper converters of this class. The plain copies sit in the
        /// object initializer, and the rest are assigned afterwards. None of those later
        /// assignments reads another, so their order does not matter.
        /// </summary>
        public static Generated.SyncPoint ToThriftSyncPoint(this SyncPoint clientSyncPoint)
        {
            // A null sync point gives null, so callers such as ToThriftPointModified, the
            // certificate converter and the upload-failure converter can pass an absent sync point
            // straight through.
            if (clientSyncPoint == null)
            {
                return null;
            }
            // Each of StorageEndpointId, EventServerId, OwnerId and OwnerCompanyId becomes a
            // 16-byte array here. ToClientSyncPoint turns them back with new Guid, which accepts
            // exactly that length.
            var thriftSyncPoint = new Generated.SyncPoint
                                       {
                                           Id = ToThriftSyncPointId(clientSyncPoint.Id),
                                           Type =
                                               EnumConverter<Rest.SyncPointType, Generated.SyncPointType>.Convert(
                                                   clientSyncPoint.Type),
                                           Name = clientSyncPoint.Name,
                                           DisplayName = clientSyncPoint.DisplayName,
                                           RootFolderId = clientSyncPoint.RootFolderId,
                                           StorageEndpointId = clientSyncPoint.StorageEndpointId.ToByteArray(),
                                           EventServerId = clientSyncPoint.EventServerId.ToByteArray(),
                                           Path = clientSyncPoint.Path,
                                           State =
                                               EnumConverter<Sync.SyncPointState, Generated.SyncPointState>.Convert(
                                                   clientSyncPoint.State),
                                           Permission =
                                               EnumConverter<SharingPermission, Generated.SharingPermission>.Convert(
                                                   clientSyncPoint.Permission),
                                           EffectivePermission =
                                               EnumConverter<SharingPermission, Generated.SharingPermission>.Convert(
                                                   clientSyncPoint.EffectivePermission),
                                           DownloadEnabled = clientSyncPoint.DownloadEnabled,
                                           Shared = clientSyncPoint.Shared,
                                           RemoteWipeSyncpointPolicy =
                                               EnumConverter<RemoteWipeSyncpointPolicy,
                                                   Generated.RemoteWipeSyncpointPolicy>.Convert(
                                                       clientSyncPoint.RemoteWipeSyncpointPolicy),
                                           OwnerEmailAddress = clientSyncPoint.OwnerEmailAddress,
                                           OwnerFirstName = clientSyncPoint.OwnerFirstName,
                                           OwnerLastName = clientSyncPoint.OwnerLastName,
                                           OwnerId = clientSyncPoint.OwnerId.ToByteArray(),
                                           OwnerCompanyId = clientSyncPoint.OwnerCompanyId.ToByteArray(),
                                           OwnerCompanyName = clientSyncPoint.OwnerCompanyName,
                                           IsCurrentUserOwner = clientSyncPoint.IsCurrentUserOwner,
                                           RequiresStorageAuthentication = clientSyncPoint.RequiresStorageAuthentication,
                                           IsAuthenticated = clientSyncPoint.IsAuthenticated,
                                       };
            // ToList makes the message hold converted tags rather than a deferred query. A null
            // Tags collection makes Select throw ArgumentNullException, so the client sync point
            // must always carry a collection, even an empty one.
            thriftSyncPoint.Tags = clientSyncPoint.Tags.Select(x => ToThrift(x)).ToList();
            thriftSyncPoint.ResharingPolicy =
                EnumConverter<Rest.SharedFolderResharingPolicy, Generated.SharedFolderResharingPolicy>.Convert(
                    clientSyncPoint.ResharingPolicy);
            thriftSyncPoint.ShareLinkPolicy =
                EnumConverter<Rest.ShareLinkPolicy, Generated.ShareLinkPolicy>.Convert(
                    clientSyncPoint.ShareLinkPolicy);
            thriftSyncPoint.StoragePasswordComplexityPolicy =
                EnumConverter<Rest.StoragePasswordComplexityPolicy, Generated.StoragePasswordComplexityPolicy>.Convert(
                    clientSyncPoint.StoragePasswordComplexityPolicy);
            // The enum crosses as its integer value, and ToClientSyncPoint casts the integer back.
            // The numeric value therefore survives the trip unchanged, even if it matches no named
            // member or combines several.
            thriftSyncPoint.PasswordComplexityOptions = (int) clientSyncPoint.PasswordComplexityOptions;
            thriftSyncPoint.PasswordComplexityOptionsMinimumLength = clientSyncPoint.PasswordComplexityOptionsMinimumLength;
            // The message field is a plain int and cannot hold null, so -1 stands for no maximum.
            // ToClientSyncPoint turns any negative number back into null. Example: null is sent as
            // -1 and read back as null, while 64 is sent as 64 and read back as 64.
            thriftSyncPoint.PasswordComplexityOptionsMaximumLength = clientSyncPoint.PasswordComplexityOptionsMaximumLength ?? -1;
            thriftSyncPoint.StoragePasswordPolicy =
                EnumConverter<Rest.StoragePasswordPolicy, Generated.StoragePasswordPolicy>.Convert(
                    clientSyncPoint.StoragePasswordPolicy);
            thriftSyncPoint.ShareLinkExpirationPolicy =
                EnumConverter<Rest.ShareLinkExpirationPolicy, Generated.ShareLinkExpirationPolicy>.Convert(
                    clientSyncPoint.ShareLinkExpirationPolicy);
            thriftSyncPoint.ShareLinkExpireInDays = clientSyncPoint.ShareLinkExpireInDays;
            thriftSyncPoint.SFSCreationPolicy =
                EnumConverter<Rest.SFSCreationPolicy, Generated.SFSCreationPolicy>.Convert(
                    clientSyncPoint.SFSCreationPolicy);
            thriftSyncPoint.CanShare = clientSyncPoint.CanShare;
            thriftSyncPoint.IsIrmEnabled = clientSyncPoint.IsIrmEnabled;
            // The optional size travels in a NullableI64 wrapper. The wrapper is null when the
            // size is absent and otherwise holds the value. The message spells the property
            // SyncpointSize, while the client type spells it SyncPointSize.
            thriftSyncPoint.SyncpointSize = clientSyncPoint.SyncPointSize == null
                ? null
                : new NullableI64 {Value = clientSyncPoint.SyncPointSize.Value};
            // The parent id is optional. A value is converted with ToThriftSyncPointId and null
            // stays null, and ToClientSyncPoint reverses both cases with ToClientSyncPointId.
            thriftSyncPoint.ParentId = clientSyncPoint.ParentId == null ? null : ToThriftSyncPointId(clientSyncPoint.ParentId.Value);
            thriftSyncPoint.VirtualPath = clientSyncPoint.VirtualPath;
            // The capabilities are copied field by field into a new generated
            // SyncPointCapabilities. The flags-valued mapping type is split into two booleans by
            // ToThriftSyncPointMappingType, and ToClientSyncPointMappingType rebuilds it on the
            // way back.
            thriftSyncPoint.Capabilities = new SyncPointCapabilities
                                               {
                                                   ConfirmDownload = clientSyncPoint.Capabilities.ConfirmDownload,
                                                   MappingType =
                                                       ToThriftSyncPointMappingType(
                                                           clientSyncPoint.Capabilities.MappingType),
                                                   MovesEnabled = clientSyncPoint.Capabilities.MovesEnabled,
                                                   RenamesEnabled = clientSyncPoint.Capabilities.RenamesEnabled,
                                                   FileLockingEnabled = clientSyncPoint.Capabilities.FileLockingEnabled,
                                                   IsESLEnabled = clientSyncPoint.Capabilities.IsESLEnabled
                                               };
            thriftSyncPoint.ShareLinkPasswordProtectedPolicy =
                EnumConverter<Rest.ShareLinkPasswordProtectedPolicy, Generated.ShareLinkPasswordProtectedPolicy>.Convert(
                    clientSyncPoint.ShareLinkPasswordProtectedPolicy);
            thriftSyncPoint.ShareLinkPasswordComplexity =
                EnumConverter<Rest.ShareLinkPasswordComplexity, Generated.ShareLinkPasswordComplexity>.Convert(
                    clientSyncPoint.ShareLinkPasswordComplexity);
            thriftSyncPoint.ShareLinkPasswordLength = clientSyncPoint.ShareLinkPasswordLength;
            thriftSyncPoint.RequiresCertificate = clientSyncPoint.RequiresCertificate;
            thriftSyncPoint.IsCertificateProvided = clientSyncPoint.IsCertificateProvided;
            // Resharing permission and the two share-link password settings go through
            // EnumConverter like the other policies. ShareLinkPasswordLength, the certificate
            // flags and ShareLinkExpireInDays are copied unchanged.
            thriftSyncPoint.ResharingPermission =
                EnumConverter<SyncPointResharingPermission, Generated.SyncPointResharingPermission>.Convert(
                    clientSyncPoint.ResharingPermission);
            // NotifyAboutResharing goes through the ToThriftType overload that matches its type,
            // and ToClientSyncPoint reads it back with the matching ToClientType overload.
            thriftSyncPoint.NotifyAboutResharing = ToThriftType(clientSyncPoint.NotifyAboutResharing);
            return thriftSyncPoint;
        }

        /// <summary>
        /// Unwraps the message built by ToThriftNullableSyncPoint. The wrapper itself must not be
        /// null, because its SyncPoint property is read directly. A null inner SyncPoint gives a
        /// null client sync point through the overload below.
        /// </summary>
        public static SyncPoint ToClientSyncPoint(this NullableSyncPoint thriftSyncPoint)
        {
            return ToClientSyncPoint(thriftSyncPoint.SyncPoint);
        }

        /// <summary>
        /// Rebuilds a client sync point by passing every field of the generated message
        /// positionally to the client SyncPoint constructor. A null message gives null, which
        /// mirrors ToThriftSyncPoint.
        /// </summary>
        public static SyncPoint ToClientSyncPoint(this Generated.SyncPoint thriftSyncPoint)
        {
            if (thriftSyncPoint == null)
            {
                return null;
            }
            // The arguments are positional, so their order must match the constructor's parameters
            // exactly. Many neighbours share a type (strings, bools, permission enums), so a swap
            // would still compile. Every GUID array must be 16 bytes long, or new Guid throws. A
            // null Path gives a null SyncPath. Tags are passed as a deferred Select, so each tag
            // is converted when the sequence is enumerated. A negative maximum password length
            // becomes null. Both policy-settings arguments are new ToClientSyncPointPolicySettings
            // results, and nothing from the message feeds them.
            return new SyncPoint(
                                        ToClientSyncPointId(thriftSyncPoint.Id), 
                                        EnumConverter<Generated.SyncPointType, Rest.SyncPointType>
                                            .Convert(thriftSyncPoint.Type),
                                        thriftSyncPoint.Name,
                                        thriftSyncPoint.DisplayName,
                                        thriftSyncPoint.RootFolderId, 
                                        new Guid(thriftSyncPoint.StorageEndpointId),
                                        new Guid(thriftSyncPoint.EventServerId), 
                                        thriftSyncPoint.Path == null ? null : new SyncPath(thriftSyncPoint.Path),
                                        EnumConverter<Generated.SyncPointState, SyncPointState>
                                            .Convert(thriftSyncPoint.State),
                                        EnumConverter<Generated.SharingPermission, SharingPermission>
                                            .Convert(thriftSyncPoint.Permission),
                                        EnumConverter<Generated.SharingPermission, SharingPermission>
                                            .Convert(thriftSyncPoint.EffectivePermission),
                                        thriftSyncPoint.DownloadEnabled, thriftSyncPoint.Shared,
                                        EnumConverter<Generated.RemoteWipeSyncpointPolicy, RemoteWipeSyncpointPolicy>
                                            .Convert(thriftSyncPoint.RemoteWipeSyncpointPolicy),
                                        new Guid(thriftSyncPoint.OwnerId),
                                        thriftSyncPoint.OwnerEmailAddress, thriftSyncPoint.OwnerFirstName,
                                        thriftSyncPoint.OwnerLastName, new Guid(thriftSyncPoint.OwnerCompanyId),
                                        thriftSyncPoint.OwnerCompanyName,
                                        thriftSyncPoint.Tags.Select(x => ToClient(x)),
                                        thriftSyncPoint.IsCurrentUserOwner,
                                        thriftSyncPoint.RequiresStorageAuthentication,
                                        thriftSyncPoint.IsAuthenticated, thriftSyncPoint.RequiresCertificate,
                                        thriftSyncPoint.IsCertificateProvided,
                                        thriftSyncPoint.IsIrmEnabled,
                                        EnumConverter<Generated.SharedFolderResharingPolicy, SharedFolderResharingPolicy>
                                            .Convert(thriftSyncPoint.ResharingPolicy),
                                        EnumConverter<Generated.ShareLinkPolicy, ShareLinkPolicy>
                                            .Convert(thriftSyncPoint.ShareLinkPolicy),
                                        EnumConverter<Generated.ShareLinkPasswordProtectedPolicy,
                                            ShareLinkPasswordProtectedPolicy>
                                            .Convert(thriftSyncPoint.ShareLinkPasswordProtectedPolicy),
                                        EnumConverter<Generated.ShareLinkPasswordComplexity, ShareLinkPasswordComplexity>
                                            .Convert(thriftSyncPoint.ShareLinkPasswordComplexity),
                                        thriftSyncPoint.ShareLinkPasswordLength,
                                        EnumConverter<Generated.StoragePasswordComplexityPolicy,
                                            StoragePasswordComplexityPolicy>
                                            .Convert(thriftSyncPoint.StoragePasswordComplexityPolicy),
                                        (Rest.PasswordComplexityOptions) thriftSyncPoint.PasswordComplexityOptions,
                                        thriftSyncPoint.PasswordComplexityOptionsMinimumLength,
                                        thriftSyncPoint.PasswordComplexityOptionsMaximumLength < 0 ? null : (int?)thriftSyncPoint.PasswordComplexityOptionsMaximumLength,
                                        EnumConverter<Generated.StoragePasswordPolicy, StoragePasswordPolicy>
                                            .Convert(thriftSyncPoint.StoragePasswordPolicy),
                                        EnumConverter<Generated.ShareLinkExpirationPolicy, ShareLinkExpirationPolicy>
                                            .Convert(thriftSyncPoint.ShareLinkExpirationPolicy),
                                        thriftSyncPoint.ShareLinkExpireInDays,
                                        EnumConverter<Generated.SFSCreationPolicy, SFSCreationPolicy>
                                            .Convert(thriftSyncPoint.SFSCreationPolicy),
                                        thriftSyncPoint.SyncpointSize == null ? null : (long?)thriftSyncPoint.SyncpointSize.Value,
                                        thriftSyncPoint.ParentId == null ? null : (SyncPointId?)ToClientSyncPointId(thriftSyncPoint.ParentId),
                                        thriftSyncPoint.VirtualPath,
                                        new Sync.SyncPointCapabilities(
                                                                  ToClientSyncPointMappingType(thriftSyncPoint.Capabilities.MappingType),
                                                                  thriftSyncPoint.Capabilities.ConfirmDownload,
                                                                  thriftSyncPoint.Capabilities.MovesEnabled,
                                                                  thriftSyncPoint.Capabilities.RenamesEnabled,
                                                                  thriftSyncPoint.Capabilities.FileLockingEnabled,
                                                                  thriftSyncPoint.Capabilities.IsESLEnabled),
                                        ToClientSyncPointPolicySettings(),
                                        ToClientSyncPointPolicySettings(),
                                        EnumConverter<Generated.SyncPointResharingPermission, Rest.SyncPointResharingPermission>
                                            .Convert(thriftSyncPoint.ResharingPermission),
                                        ToClientType(thriftSyncPoint.NotifyAboutResharing),
                                        EnumConverter<Generated.WopiPolicy, Rest.WopiPolicy>
                                            .Convert(thriftSyncPoint.OwnerWopiPolicy));
        }

        /// <summary>
        /// Converts both snapshots of a modification with ToThriftSyncPoint. A null modification
        /// gives null, and either snapshot may be null on its own, because ToThriftSyncPoint passes
        /// null through.
        /// </summary>
        public static Generated.SyncPointModified ToThriftPointModified(
            this Dordalor.Client.SyncPointModified clientSyncPointModified)
        {
            if (clientSyncPointModified == null)
            {
                return null;
            }
            return new Generated.SyncPointModified
                       {
                           Original = ToThriftSyncPoint(clientSyncPointModified.Original),
                           Modified = ToThriftSyncPoint(clientSyncPointModified.Modified)
                       };
        }

        /// <summary>
        /// Every flag is false, the nullable argument is null, the count is 0, and all three
        /// restrictions react with Allow for every classification. Each call builds new
        /// restriction objects, so two results never share an instance.
        /// </summary>
        public static Sync.SyncPointPolicySettings ToClientSyncPointPolicySettings()
        {
            return new Sync.SyncPointPolicySettings(false, false, null, false, 0,
                                                    new Rest.DAS.PolicyRestriction
                                                        {
                                                            Restricted = Rest.DAS.PolicyReaction.Allow,
                                                            Unrestricted = Rest.DAS.PolicyReaction.Allow,
                                                            Unclassified = Rest.DAS.PolicyReaction.Allow
                                                        },
                                                    new Rest.DAS.PolicyRestriction
                                                        {
                                                            Restricted = Rest.DAS.PolicyReaction.Allow,
                                                            Unrestricted = Rest.DAS.PolicyReaction.Allow,
                                                            Unclassified = Rest.DAS.PolicyReaction.Allow
                                                        },
                                                    new Rest.DAS.PolicyRestriction
                                                        {
                                                            Restricted = Rest.DAS.PolicyReaction.Allow,
                                                            Unrestricted = Rest.DAS.PolicyReaction.Allow,
                                                            Unclassified = Rest.DAS.PolicyReaction.Allow
                                                        });
        }

        /// <summary>
        /// The reverse of ToThriftPointModified. Each snapshot goes through ToClientSyncPoint on
        /// its own, so a null Original or Modified stays null, and a null message gives null.
        /// </summary>
        public static SyncPointModified ToClientSyncPointModified(
            this Dordalor.Client.Service.Thrift.Generated.SyncPointModified thriftSyncPointModified)
        {
            if (thriftSyncPointModified == null)
            {
                return null;
            }
            return new SyncPointModified(ToClientSyncPoint(thriftSyncPointModified.Original),
                                         ToClientSyncPoint(thriftSyncPointModified.Modified));
        }

        /// <summary>
        /// Splits the flags enum into two booleans. Each boolean is true only when that flag's bits
        /// are all set, and any other bits are dropped. Example: Local | DordalorDrive gives Local
        /// = true and DordalorDrive = true.
        /// </summary>
        public static Generated.SyncpointMappingType ToThriftSyncPointMappingType(SyncpointMappingType mappingType)
        {
            return new Generated.SyncpointMappingType
                       {
                           Local = SyncpointMappingType.Local == (SyncpointMappingType.Local & mappingType),
                           DordalorDrive =
                               SyncpointMappingType.DordalorDrive ==
                               (SyncpointMappingType.DordalorDrive & mappingType)
                       };
        }

        /// <summary>
        /// Rebuilds the flags value by starting from zero and OR-ing in each flag whose boolean is
        /// set. Example: Local true and DordalorDrive false gives just Local, and both false gives
        /// the zero value. Together with ToThriftSyncPointMappingType, this round trip keeps
        /// exactly these two flags and drops any other bits of the client value.
        /// </summary>
        public static SyncpointMappingType ToClientSyncPointMappingType(Generated.SyncpointMappingType mappingType)
        {
            var mappingTypeClient = (SyncpointMappingType)0;
            if (mappingType.Local)
            {
                mappingTypeClient |= SyncpointMappingType.Local;
            }
            if (mappingType.DordalorDrive)
            {
                mappingTypeClient |= SyncpointMappingType.DordalorDrive;
            }
            return mappingTypeClient;
        }

        /// <summary>
        /// Flattens an exclusion into a pattern string plus its id, mandatory flag and converted
        /// type. The pattern is read from the concrete subclass that the exclusion's type implies,
        /// so the runtime class must agree with ExclusionType. The direct casts throw
        /// InvalidCastException if it does not. ToClientExclusion rebuilds the concrete class from
        /// the type and the pattern.
        /// </summary>
        public static Generated.Exclusion ToThriftExclusion(this Exclude.Exclusion clientExclusion)
        {
            var pattern = string.Empty;
            switch (clientExclusion.ExclusionType)
            {
                // File and folder exclusions both send PathExclusion.Path as the pattern.
                // ToClientExclusion tells them apart again by ExclusionType alone, not by the
                // pattern.
                case Exclude.ExclusionType.IndividualFile:
                    pattern = ((Exclude.PathExclusion) clientExclusion).Path;
                    break;
                case Exclude.ExclusionType.IndividualFolder:
                    pattern = ((Exclude.PathExclusion)clientExclusion).Path;
                    break;
                // For exclusions of the same file type, the pattern is the Extension value, passed
                // unchanged to the FileTypeExclusion constructor on the receiving side.
                case Exclude.ExclusionType.FilesOfSameType:
                    pattern = ((Exclude.FileTypeExclusion) clientExclusion).Extension;
                    break;
                // This case uses as rather than a cast. Any FilesWithSameName exclusion that is
                // not a FileNameExclusion is sent with an empty pattern, and ToClientExclusion
                // turns an empty pattern into a WhitespaceFilenameExclusion. A FileNameExclusion
                // whose Filename is empty takes that same path on the way back.
                case Exclude.ExclusionType.FilesWithSameName:
                    var nameExclusion = clientExclusion as Exclude.FileNameExclusion;
                    pattern = nameExclusion != null ? nameExclusion.Filename : string.Empty;
                    break;
                // The regex travels as the text its ToString returns. The RegexExclusion
                // constructor in ToClientExclusion rebuilds it from that text.
                case Exclude.ExclusionType.Regex:
                    pattern = ((Exclude.RegexExclusion)clientExclusion).Regex.ToString();
                    break;
                // An ExclusionType with no case above throws InvalidDataException naming the
                // value. No message is built, and a caller converting a list, such as
                // ToThriftIncludePathMessage, fails as a whole.
                default:
                    throw new InvalidDataException(string.Format(
                        "Can't construct an exclusion object for an unknown exclusion type: {0}",
                        clientExclusion.ExclusionType));
            }

            return new Generated.Exclusion
                       {
                           Id = clientExclusion.Id,
                           Mandatory = clientExclusion.Mandatory,
                           Pattern = pattern,
                           ExclusionType =
                               EnumConverter<Exclude.ExclusionType, Generated.ExclusionType>.Convert(
                                   clientExclusion.ExclusionType)
                       };
        }

        /// <summary>
        /// Builds the concrete client exclusion class that the message's ExclusionType names. The
        /// service locator, id, mandatory flag and pattern are passed to its constructor. Each
        /// constructor gets false as its final argument, and the file-name exclusion gets two.
        /// Unknown types throw InvalidDataException, as ToThriftExclusion does.
        /// </summary>
        public static Exclude.Exclusion ToClientExclusion(this Generated.Exclusion thriftExclusion, ServiceLocator serviceLocator)
        {
            switch (thriftExclusion.ExclusionType)
            {
                // IndividualFile and IndividualFolder arrive with the same kind of path pattern.
                // Only the type decides between FileExclusion and DirectoryExclusion.
                case ExclusionType.IndividualFile:
                    return new Exclude.FileExclusion(serviceLocator, thriftExclusion.Id, thriftExclusion.Mandatory,
                                                     thriftExclusion.Pattern, false);
                case ExclusionType.IndividualFolder:
                    return new Exclude.DirectoryExclusion(serviceLocator, thriftExclusion.Id, thriftExclusion.Mandatory,
                                                          thriftExclusion.Pattern, false);
                case ExclusionType.FilesOfSameType:
                    return new Exclude.FileTypeExclusion(serviceLocator, thriftExclusion.Id, thriftExclusion.Mandatory,
                                                         thriftExclusion.Pattern, false);
                case ExclusionType.FilesWithSameName:
                    // A null or empty pattern means no file name was sent. That message becomes a
                    // WhitespaceFilenameExclusion built from the locator and id alone, and the
                    // Mandatory flag in the message is not passed to it.
                    if (!string.IsNullOrEmpty(thriftExclusion.Pattern))
                    {
                        return new Exclude.FileNameExclusion(serviceLocator, thriftExclusion.Id, thriftExclusion.Mandatory,
                                                             thriftExclusion.Pattern, false, false);                        
                    }
                    return new Exclude.WhitespaceFilenameExclusion(serviceLocator, thriftExclusion.Id);
                case ExclusionType.Regex:
                    return new Exclude.RegexExclusion(serviceLocator, thriftExclusion.Id, thriftExclusion.Mandatory,
                                                      thriftExclusion.Pattern, false);
            }
            // Only reached for a type without a case above, because every handled case returns.
            throw new InvalidDataException(string.Format(
                "Can't construct an exclusion object for an unknown exclusion type: {0}",
                thriftExclusion.ExclusionType));
        }

        /// <summary>
        /// Copies path and size into the generated PathAndSize. ToClientPathAndSize reverses it
        /// through the two-argument constructor.
        /// </summary>
        public static Generated.PathAndSize ToThriftPathAndSize(this PathAndSize clientPathAndSize)
        {
            return new Generated.PathAndSize
                {
                    Path = clientPathAndSize.Path,
                    Size = clientPathAndSize.Size
                };
        }

        public static PathAndSize ToClientPathAndSize(this Generated.PathAndSize thriftPathAndSize)
        {
            return new PathAndSize(thriftPathAndSize.Path, thriftPathAndSize.Size);
        }

        /// <summary>
        /// Produces the generated TransferItem with the item's path, size, Transferred value and
        /// converted sync point id. ToClientPathAndSizeAndTransferred reverses it, and ToThriftType
        /// for TransferInformation uses it for each current download and upload.
        /// </summary>
        public static Generated.TransferItem ToThriftPathAndSizeAndTransferred(this Service.TransferItem clientPathAndSizeAndTransferred)
        {
            return new TransferItem
                       {
                           Path = clientPathAndSizeAndTransferred.Path,
                           Size = clientPathAndSizeAndTransferred.Size,
                           Transferred = clientPathAndSizeAndTransferred.Transferred,
                           SyncPointId = ToThriftSyncPointId(clientPathAndSizeAndTransferred.SyncPointId)
                       };
        }

        /// <summary>
        /// Passes path, size, Transferred and the sync point id rebuilt by ToClientSyncPointId
        /// positionally to the Service.TransferItem constructor.
        /// </summary>
        public static Service.TransferItem ToClientPathAndSizeAndTransferred(this Generated.TransferItem thriftPathAndSizeAndTransferred)
        {
            return new Service.TransferItem(thriftPathAndSizeAndTransferred.Path, thriftPathAndSizeAndTransferred.Size,
                                         thriftPathAndSizeAndTransferred.Transferred, ToClientSyncPointId(thriftPathAndSizeAndTransferred.SyncPointId));
        }

        /// <summary>
        /// Copies a tag's name and converts its type with EnumConverter. ToThriftSyncPoint calls it
        /// once for each tag.
        /// </summary>
        public static Generated.Tag ToThrift(this Tag tag)
        {
            return new Generated.Tag
                       {
                           Name = tag.Name,
                           Type =
                               EnumConverter<TagType, Generated.TagType>.Convert(
                                   tag.Type)
                       };
        }

        /// <summary>
        /// The reverse of ToThrift(Tag). ToClientSyncPoint calls it lazily, once for each tag in
        /// the message.
        /// </summary>
        public static Tag ToClient(this Generated.Tag tag)
        {
            return new Tag
            {
                Name = tag.Name,
                Type =
                    EnumConverter<Generated.TagType, TagType>.Convert(
                        tag.Type)
            };
        }
        /// <summary>
        /// Copies the transfer status flags and the file, byte and error counters. Each current
        /// download and upload list is converted item by item with
        /// ToThriftPathAndSizeAndTransferred into a new list. A null source list makes its query
        /// throw ArgumentNullException, so both lists must be present, even if empty.
        /// </summary>
        public static Generated.TransferInformation ToThriftType(this TransferInformation clientTransferInfo)
        {
            return new Generated.TransferInformation
                       {
                           IsPaused = clientTransferInfo.IsPaused,
                           IsScanning = clientTransferInfo.IsScanning,
                           IsHashing = clientTransferInfo.IsHashing,
                           IsBackgroundMetadataRecoveryInProgress = clientTransferInfo.IsBackgroundMetadataRecoveryInProgress,
                           IsConnected = clientTransferInfo.IsConnected,
                           IsStarted = clientTransferInfo.IsStarted,
                           IsOverQuota = clientTransferInfo.IsOverQuota,
                           CurrentDownloads = (from p in clientTransferInfo.CurrentDownloads select p.ToThriftPathAndSizeAndTransferred()).ToList(),
                           NumFilesToDownload = clientTransferInfo.NumFilesToDownload,
                           NumFilesDownloaded = clientTransferInfo.NumFilesDownloaded,
                           NumBytesToDownload = clientTransferInfo.NumBytesToDownload,
                           NumBytesDownloaded = clientTransferInfo.NumBytesDownloaded,
                           CurrentUploads = (from p in clientTransferInfo.CurrentUploads select p.ToThriftPathAndSizeAndTransferred()).ToList(),
                           NumFilesToUpload = clientTransferInfo.NumFilesToUpload,
                           NumFilesUploaded = clientTransferInfo.NumFilesUploaded,
                           NumBytesToUpload = clientTransferInfo.NumBytesToUpload,
                           NumBytesUploaded = clientTransferInfo.NumBytesUploaded,
                           NumUploadsToCheck = clientTransferInfo.NumUploadsToCheck,
                           NumFilesToSubmit = clientTransferInfo.NumFilesToSubmit,
                           NumFoldersToSubmit = clientTransferInfo.NumFoldersToSubmit,
                           UploadErrors = clientTransferInfo.UploadErrors,
                           DownloadErrors = clientTransferInfo.DownloadErrors
                       };
        }

        /// <summary>
        /// Passes the status flags, both converted transfer lists and the counters positionally to
        /// the Service.TransferInformation constructor. The argument order must follow its
        /// parameters exactly: many neighbours are bools or numbers of the same kind, and a swap
        /// would compile without error.
        /// </summary>
        public static Service.TransferInformation ToClientType(this Generated.TransferInformation thriftTransferInfo)
        {
            return new Service.TransferInformation(thriftTransferInfo.IsPaused, thriftTransferInfo.IsScanning,
                                                thriftTransferInfo.IsHashing, thriftTransferInfo.IsBackgroundMetadataRecoveryInProgress, thriftTransferInfo.IsConnected,
                                                thriftTransferInfo.IsStarted, thriftTransferInfo.IsOverQuota, thriftTransferInfo.IsProcessingCloudEvents, thriftTransferInfo.IsDiskFull, thriftTransferInfo.IsDiskSpaceLow,
                                                (from p in thriftTransferInfo.CurrentDownloads select p.ToClientPathAndSizeAndTransferred()).ToList(),
                                                thriftTransferInfo.NumFilesToDownload,
                                                thriftTransferInfo.NumFilesDownloaded,
                                                thriftTransferInfo.NumBytesToDownload,
                                                thriftTransferInfo.NumBytesDownloaded,
                                                (from p in thriftTransferInfo.CurrentUploads select p.ToClientPathAndSizeAndTransferred()).ToList(),
                                                thriftTransferInfo.NumFilesToUpload,
                                                thriftTransferInfo.NumFilesUploaded,
                                                thriftTransferInfo.NumBytesToUpload,
                                                thriftTransferInfo.NumBytesUploaded,
                                                thriftTransferInfo.NumUploadsToCheck,
                                                thriftTransferInfo.NumFilesToSubmit,
                                                thriftTransferInfo.NumFoldersToSubmit,
                                                thriftTransferInfo.UploadErrors,
                                                thriftTransferInfo.DownloadErrors);
        }

        /// <summary>
        /// Expands the client's flags value into one boolean for each of 19 named states. Each
        /// boolean uses the mask-equals-flag test, so a state whose value spans several bits is
        /// true only when all of those bits are set. Bits that belong to none of the listed states
        /// are dropped. ToClientItemState turns the booleans back into flags.
        /// </summary>
        public static Generated.FileSystemItemState ToThriftItemState(
            this Dordalor.Client.OS.FileSystemItemState clientItemState)
        {
            return new Generated.FileSystemItemState()
                       {
                           Mapped = ((int) clientItemState & (int) Dordalor.Client.OS.FileSystemItemState.Mapped) == (int) Dordalor.Client.OS.FileSystemItemState.Mapped,
                           Contained = ((int) clientItemState & (int) Dordalor.Client.OS.FileSystemItemState.Contained) ==
                                       (int)Dordalor.Client.OS.FileSystemItemState.Contained,
                           Excluded = ((int) clientItemState & (int) Dordalor.Client.OS.FileSystemItemState.Excluded) ==
                                      (int) Dordalor.Client.OS.FileSystemItemState.Excluded,
                           Synchronizing = ((int) clientItemState & (int) Dordalor.Client.OS.FileSystemItemState.Synchronizing) ==
                                           (int) Dordalor.Client.OS.FileSystemItemState.Synchronizing,
                           Synchronized = ((int) clientItemState & (int) Dordalor.Client.OS.FileSystemItemState.Synchronized) ==
                                          (int) Dordalor.Client.OS.FileSystemItemState.Synchronized,
                           Shared = ((int) clientItemState & (int) Dordalor.Client.OS.FileSystemItemState.Shared) ==
                                    (int) Dordalor.Client.OS.FileSystemItemState.Shared,
                           ExcludedExactly =
                               ((int) clientItemState & (int) Dordalor.Client.OS.FileSystemItemState.ExcludedExactly) ==
                               (int) Dordalor.Client.OS.FileSystemItemState.ExcludedExactly,
                           ImplicitlyMapped =
                               ((int) clientItemState & (int) Dordalor.Client.OS.FileSystemItemState.ImplicitlyMapped) ==
                               (int) Dordalor.Client.OS.FileSystemItemState.ImplicitlyMapped,
                           LocalSyncPoint = ((int) clientItemState & (int) Dordalor.Client.OS.FileSystemItemState.LocalSyncPoint) ==
                                            (int) Dordalor.Client.OS.FileSystemItemState.LocalSyncPoint,
                           CloudSyncPoint = ((int) clientItemState & (int) Dordalor.Client.OS.FileSystemItemState.CloudSyncPoint) ==
                                            (int) Dordalor.Client.OS.FileSystemItemState.CloudSyncPoint,
                           Favorite = ((int) clientItemState & (int) Dordalor.Client.OS.FileSystemItemState.Favorite) ==
                           (int) Dordalor.Client.OS.FileSystemItemState.Favorite,
                           InCloud = ((int) clientItemState & (int) Dordalor.Client.OS.FileSystemItemState.InCloud) ==
                                     (int) Dordalor.Client.OS.FileSystemItemState.InCloud,
                           FavoriteInherited = ((int) clientItemState & (int) Dordalor.Client.OS.FileSystemItemState.FavoriteInherited) ==
                                               (int) Dordalor.Client.OS.FileSystemItemState.FavoriteInherited,
                           DLPProtected = ((int) clientItemState & (int) Dordalor.Client.OS.FileSystemItemState.DLPProtected) ==
                                          (int) Dordalor.Client.OS.FileSystemItemState.DLPProtected,
                           Folder = ((int)clientItemState & (int)Dordalor.Client.OS.FileSystemItemState.Folder) == (int)Dordalor.Client.OS.FileSystemItemState.Folder,
                           MetadataNotLoaded = ((int)clientItemState & (int) Dordalor.Client.OS.FileSystemItemState.MetadataNotLoaded) == (int) Dordalor.Client.OS.FileSystemItemState.MetadataNotLoaded,
                           Locked = ((int)clientItemState & (int)Dordalor.Client.OS.FileSystemItemState.Locked) == (int)Dordalor.Client.OS.FileSystemItemState.Locked,
                           AVSProtected = ((int) clientItemState & (int) Dordalor.Client.OS.FileSystemItemState.AVSProtected) == (int) Dordalor.Client.OS.FileSystemItemState.AVSProtected,
                           AVSAndDLPProtected = ((int) clientItemState & (int) Dordalor.Client.OS.FileSystemItemState.AVSAndDLPProtected) ==  (int)Dordalor.Client.OS.FileSystemItemState.AVSAndDLPProtected,
                       };
        }

        /// <summary>
        /// Rebuilds the flags value from zero by OR-ing in the flag for each true boolean, over the
        /// same 19 states that ToThriftItemState sets. Example: Mapped and Folder true, with all
        /// others false, gives Mapped | Folder, and all false gives the zero value.
        /// </summary>
        public static Dordalor.Client.OS.FileSystemItemState ToClientItemState(this Generated.FileSystemItemState thriftItemState)
        {
            var clientFileSystemItemState = (Dordalor.Client.OS.FileSystemItemState) 0;
            if (thriftItemState.Mapped)
            {
                clientFileSystemItemState |= Dordalor.Client.OS.FileSystemItemState.Mapped;
            }
            if (thriftItemState.Contained)
            {
                clientFileSystemItemState |= Dordalor.Client.OS.FileSystemItemState.Contained;
            }
            if (thriftItemState.Excluded)
            {
                clientFileSystemItemState |= Dordalor.Client.OS.FileSystemItemState.Excluded;
            }
            if (thriftItemState.Synchronizing)
            {
                clientFileSystemItemState |= Dordalor.Client.OS.FileSystemItemState.Synchronizing;
            }
            if (thriftItemState.Synchronized)
            {
                clientFileSystemItemState |= Dordalor.Client.OS.FileSystemItemState.Synchronized;
            }
            if (thriftItemState.Shared)
            {
                clientFileSystemItemState |= Dordalor.Client.OS.FileSystemItemState.Shared;
            }
            if (thriftItemState.ExcludedExactly)
            {
                clientFileSystemItemState |= Dordalor.Client.OS.FileSystemItemState.ExcludedExactly;
            }
            if (thriftItemState.ImplicitlyMapped)
            {
                clientFileSystemItemState |= Dordalor.Client.OS.FileSystemItemState.ImplicitlyMapped;
            }
            if (thriftItemState.LocalSyncPoint)
            {
                clientFileSystemItemState |= Dordalor.Client.OS.FileSystemItemState.LocalSyncPoint;
            }
            if (thriftItemState.CloudSyncPoint)
            {
                clientFileSystemItemState |= Dordalor.Client.OS.FileSystemItemState.CloudSyncPoint;
            }
            if (thriftItemState.Favorite)
            {
                clientFileSystemItemState |= Dordalor.Client.OS.FileSystemItemState.Favorite;
            }
            if (thriftItemState.InCloud)
            {
                clientFileSystemItemState |= Dordalor.Client.OS.FileSystemItemState.InCloud;
            }
            if (thriftItemState.FavoriteInherited)
            {
                clientFileSystemItemState |= Dordalor.Client.OS.FileSystemItemState.FavoriteInherited;
            }
            if (thriftItemState.DLPProtected)
            {
                clientFileSystemItemState |= Dordalor.Client.OS.FileSystemItemState.DLPProtected;
            }
            if (thriftItemState.Folder)
            {
                clientFileSystemItemState |= Dordalor.Client.OS.FileSystemItemState.Folder;
            }
            if (thriftItemState.MetadataNotLoaded)
            {
                clientFileSystemItemState |= Dordalor.Client.OS.FileSystemItemState.MetadataNotLoaded;
            }
            if (thriftItemState.Locked)
            {
                clientFileSystemItemState |= Dordalor.Client.OS.FileSystemItemState.Locked;
            }
            if (thriftItemState.AVSProtected)
            {
                clientFileSystemItemState |= Dordalor.Client.OS.FileSystemItemState.AVSProtected;
            }
            if (thriftItemState.AVSAndDLPProtected)
            {
                clientFileSystemItemState |= Dordalor.Client.OS.FileSystemItemState.AVSAndDLPProtected;
            }

            return clientFileSystemItemState;
        }

        /// <summary>
        /// Rebuilds an alert from its type, path and arguments only. Priority, Message and Title in
        /// the message are not read here. The path is always wrapped in a new SyncPath, so the
        /// empty path that ToThriftAlertMessage sends for a missing SyncPath comes back as a
        /// SyncPath of the empty string, not null. A null Arguments list makes ToArray throw.
        /// </summary>
        public static Dordalor.Client.AlertMessage ToClientAlertMessage(this Dordalor.Client.Service.Thrift.Generated.AlertMessage thriftAlertMessage)
        {
            return new Dordalor.Client.AlertMessage(
                EnumConverter<Dordalor.Client.Service.Thrift.Generated.AlertType, AlertType>
                    .Convert(thriftAlertMessage.Type),
                new SyncPath(thriftAlertMessage.Path),
                thriftAlertMessage.Arguments.ToArray());
        }

        public static Dordalor.Client.Service.Thrift.Generated.AlertMessage ToThriftAlertMessage(
            this Dordalor.Client.AlertMessage alertMessage)
        {
            // A missing SyncPath is sent as the empty string. Otherwise the path string comes from
            // CalculateOriginalPath.
            var syncPath = alertMessage.SyncPath == null ? "" : alertMessage.SyncPath.CalculateOriginalPath();
            // Arguments is copied into a new list with ToList, so later changes to the alert's
            // arguments do not reach the message. A null Arguments would throw here.
            return new Dordalor.Client.Service.Thrift.Generated.AlertMessage
                {
                    Priority = EnumConverter<Dordalor.Client.AlertPriority, Generated.AlertPriority>.Convert(alertMessage.Priority),
                    Type = EnumConverter<Dordalor.Client.AlertType, Generated.AlertType>.Convert(alertMessage.Type),
                    Path = syncPath,
                    Message = alertMessage.Message,
                    Title = alertMessage.Title,
                    Arguments = alertMessage.Arguments.ToList(),
                };
        }

        /// <summary>
        /// Copies each policy setting into the generated Policy. Enums go through EnumConverter,
        /// and sizes, lengths, day counts, location values, the log email address and the URLs are
        /// copied unchanged. WopiSupportedFileTypes is copied into a new list with ToList, so it
        /// must not be null.
        /// </summary>
        public static Generated.Policy ToThriftPolicy(this Policy policy)
        {
            return new Generated.Policy
                {
                    AutoUpdatePolicy =
                            EnumConverter<ClientAutoUpdatePolicy, Generated.ClientAutoUpdatePolicy>.Convert(
                                policy.ClientAutoUpdatePolicy),
                    PreconfiguredPolicy =
                            EnumConverter<ClientPreconfiguredPolicy, Generated.ClientPreconfiguredPolicy>.Convert(
                                policy.ClientPreconfiguredPolicy),
                    ShareLinkFlowPolicy =
                            EnumConverter<DesktopShareLinkFlowPolicy, Generated.DesktopShareLinkFlowPolicy>.Convert(
                                policy.DesktopShareLinkFlowPolicy),
                    OwnerInFolderNamePolicy =
                            EnumConverter<IncludeOwnerInFolderNamePolicy, Generated.IncludeOwnerInFolderNamePolicy>.
                            Convert(policy.IncludeOwnerInFolderNamePolicy),
                    ShareLinkPasswordProtectedPolicy =
                            EnumConverter<ShareLinkPasswordProtectedPolicy, Generated.ShareLinkPasswordProtectedPolicy>.
                            Convert(policy.ShareLinkPasswordProtectedPolicy),
                    ShareLinkPasswordComplexity =
                            EnumConverter<ShareLinkPasswordComplexity, Generated.ShareLinkPasswordComplexity>.Convert(
                                policy.ShareLinkPasswordComplexity),
                    ShareLinkPasswordLength =
                            policy.ShareLinkPasswordLength,
                    ShareLinkExpirationPolicy =
                            EnumConverter<ShareLinkExpirationPolicy, Generated.ShareLinkExpirationPolicy>.Convert(
                                policy.ShareLinkExpirationPolicy),
                    ShareLinkExpireInDays =
                            policy.ShareLinkExpireInDays,
                    ShareLinkPolicy =
                            EnumConverter<ShareLinkPolicy, Generated.ShareLinkPolicy>.Convert(
                                policy.ShareLinkPolicy),
                    BandwidthRestrictionPolicy =
                            EnumConverter<BandwidthRestrictionPolicy, Generated.BandwidthRestrictionPolicy>.Convert(
                                policy.BandwidthRestrictionPolicy),
                    BandwidthRestrictionUploadPolicy =
                            EnumConverter<BandwidthRestrictionUploadPolicy, Generated.BandwidthRestrictionUploadPolicy>.
                            Convert(policy.BandwidthRestrictionUploadPolicy),
                    BandwidthRestrictionUploadSize =
                            policy.BandwidthRestrictionUploadSize,
                    BandwidthRestrictionDownloadPolicy =
                            EnumConverter<BandwidthRestrictionDownloadPolicy, Generated.BandwidthRestrictionDownloadPolicy>
                            .Convert(policy.BandwidthRestrictionDownloadPolicy),
                    BandwidthRestrictionDownloadSize =
                            policy.BandwidthRestrictionDownloadSize,
                    SilentOnboardPolicy =
                            EnumConverter<SilentOnboardPolicy, Generated.SilentOnboardPolicy>.Convert(
                                policy.SilentOnboardPolicy),
                    SilentOnboardDisplayMachineScreenPolicy =
                            EnumConverter<SilentOnboardDisplayMachineScreenPolicy, Generated.SilentOnboardDisplayMachineScreenPolicy>.Convert(policy.SilentOnboardDisplayMachineScreenPolicy),
                    SilentOnboardDisplayCustomFolderScreenPolicy =
                            EnumConverter<SilentOnboardDisplayCustomFolderScreenPolicy, Generated.SilentOnboardDisplayCustomFolderScreenPolicy>.Convert(policy.SilentOnboardDisplayCustomFolderScreenPolicy),
                    SilentOnboardDisplayTutorialScreensPolicy =
                            EnumConverter<SilentOnboardDisplayTutorialScreensPolicy, Generated.SilentOnboardDisplayTutorialScreensPolicy>.Convert(policy.SilentOnboardDisplayTutorialScreensPolicy),
                    SilentOnboardDefaultLocationPolicy =
                            EnumConverter<SilentOnboardDefaultLocationPolicy, Generated.SilentOnboardDefaultLocationPolicy>.Convert(policy.SilentOnboardDefaultLocationPolicy),
                    SilentOnboardWinDefaultLocationPolicy =
                            EnumConverter<SilentOnboardWinDefaultLocationPolicy, Generated.SilentOnboardWinDefaultLocationPolicy>.Convert(policy.SilentOnboardWinDefaultLocationPolicy),
                    SilentOnboardWinDefaultLocationValue =
                            policy.SilentOnboardWinDefaultLocationValue,
                    SilentOnboardMacDefaultLocationPolicy =
                            EnumConverter<SilentOnboardMacDefaultLocationPolicy, Generated.SilentOnboardMacDefaultLocationPolicy>.Convert(policy.SilentOnboardMacDefaultLocationPolicy),
                    SilentOnboardMacDefaultLocationValue =
                            policy.SilentOnboardMacDefaultLocationValue,
                    EmailAddressToSendLogs =
                            policy.EmailAddressToSendLogs,
                    RemoteWipeEndpointPolicy =
                            EnumConverter<RemoteWipeEndpointPolicy, Generated.RemoteWipeEndpointPolicy>.Convert(
                                policy.RemoteWipeEndpointPolicy),
                    HelpUrl = policy.HelpUrl,
                    FeedbackUrl = policy.FeedbackUrl,
                    DesktopFolderVisibilityPolicy =
                            EnumConverter<DesktopFolderVisibilityPolicy, Generated.DesktopFolderVisibilityPolicy>.Convert(policy.DesktopFolderVisibilityPolicy),
                    WopiPolicy =
                            EnumConverter<WopiPolicy, Generated.WopiPolicy>.Convert(policy.WopiPolicy),
                    DesktopOpenInOfficeOnlinePolicy =
                            EnumConverter<DesktopOpenInOfficeOnlinePolicy, Generated.DesktopOpenInOfficeOnlinePolicy>.
                            Convert(policy.DesktopOpenInOfficeOnlinePolicy),
                    WopiSupportedFileTypes =
                            policy.WopiSupportedFileTypes.ToList()
                };
        }

        /// <summary>
        /// Values that the message does not carry are filled with fixed defaults: default
        /// SyncHealthStatus, MetadataStreamingPolicy.LoadAllDynamically, default BandwidthPolicy and a
        /// trailing null. The receiving side therefore never sees the sender's values for these.
        /// </summary>
        public static Policy ToClientPolicy(this Generated.Policy policy)
        {
            // The Policy constructor takes every value positionally, so this order must match its
            // parameter list exactly. Many neighbouring arguments are enums or numbers with
            // similar meanings, and a misplaced one would still compile. WopiSupportedFileTypes is
            // passed as the message's own list, not a copy, so the new Policy and the message
            // share it.
            return new Policy(
                    EnumConverter<Generated.ClientAutoUpdatePolicy, ClientAutoUpdatePolicy>.Convert(
                        policy.AutoUpdatePolicy),
                    EnumConverter<Generated.ClientPreconfiguredPolicy, ClientPreconfiguredPolicy>.Convert(
                        policy.PreconfiguredPolicy),
                    EnumConverter<Generated.DesktopShareLinkFlowPolicy, DesktopShareLinkFlowPolicy>.Convert(
                        policy.ShareLinkFlowPolicy),
                    EnumConverter<Generated.IncludeOwnerInFolderNamePolicy, IncludeOwnerInFolderNamePolicy>.Convert(
                        policy.OwnerInFolderNamePolicy),
                    EnumConverter<Generated.ShareLinkPasswordProtectedPolicy, ShareLinkPasswordProtectedPolicy>.Convert(
                        policy.ShareLinkPasswordProtectedPolicy),
                    EnumConverter<Generated.ShareLinkPasswordComplexity, ShareLinkPasswordComplexity>.Convert(
                        policy.ShareLinkPasswordComplexity),
                    policy.ShareLinkPasswordLength,
                    EnumConverter<Generated.ShareLinkExpirationPolicy, ShareLinkExpirationPolicy>.Convert(
                        policy.ShareLinkExpirationPolicy),
                    policy.ShareLinkExpireInDays,
                    EnumConverter<Generated.ShareLinkPolicy, ShareLinkPolicy>.Convert(
                        policy.ShareLinkPolicy),
                    EnumConverter<Generated.BandwidthRestrictionPolicy, BandwidthRestrictionPolicy>.Convert(
                        policy.BandwidthRestrictionPolicy),
                    EnumConverter<Generated.BandwidthRestrictionUploadPolicy, BandwidthRestrictionUploadPolicy>.Convert(
                        policy.BandwidthRestrictionUploadPolicy),
                    policy.BandwidthRestrictionUploadSize,
                    EnumConverter<Generated.BandwidthRestrictionDownloadPolicy, BandwidthRestrictionDownloadPolicy>
                        .Convert(policy.BandwidthRestrictionDownloadPolicy),
                    policy.BandwidthRestrictionDownloadSize,
                    EnumConverter<Generated.SilentOnboardPolicy, SilentOnboardPolicy>.Convert(policy.SilentOnboardPolicy),
                    EnumConverter<Generated.SilentOnboardDisplayMachineScreenPolicy, SilentOnboardDisplayMachineScreenPolicy>.
                        Convert(policy.SilentOnboardDisplayMachineScreenPolicy),
                    EnumConverter<Generated.SilentOnboardDisplayCustomFolderScreenPolicy, SilentOnboardDisplayCustomFolderScreenPolicy>.
                        Convert(policy.SilentOnboardDisplayCustomFolderScreenPolicy),
                    EnumConverter<Generated.SilentOnboardDisplayTutorialScreensPolicy, SilentOnboardDisplayTutorialScreensPolicy>.
                        Convert(policy.SilentOnboardDisplayTutorialScreensPolicy),
                    EnumConverter<Generated.SilentOnboardDefaultLocationPolicy, SilentOnboardDefaultLocationPolicy>.
                        Convert(policy.SilentOnboardDefaultLocationPolicy),
                    EnumConverter<Generated.SilentOnboardWinDefaultLocationPolicy, SilentOnboardWinDefaultLocationPolicy>.
                        Convert(policy.SilentOnboardWinDefaultLocationPolicy),
                    policy.SilentOnboardWinDefaultLocationValue,
                    EnumConverter<Generated.SilentOnboardMacDefaultLocationPolicy, SilentOnboardMacDefaultLocationPolicy>.
                        Convert(policy.SilentOnboardMacDefaultLocationPolicy),
                    policy.SilentOnboardMacDefaultLocationValue,
                    policy.EmailAddressToSendLogs,
                    EnumConverter<Generated.RemoteWipeEndpointPolicy, RemoteWipeEndpointPolicy>.Convert(
                        policy.RemoteWipeEndpointPolicy),
                    default(SyncHealthStatus),
                    MetadataStreamingPolicy.LoadAllDynamically,
                    policy.HelpUrl,
                    policy.FeedbackUrl,
                    EnumConverter<Generated.DesktopFolderVisibilityPolicy, DesktopFolderVisibilityPolicy>.Convert(policy.DesktopFolderVisibilityPolicy),
                    EnumConverter<Generated.WopiPolicy, WopiPolicy>.Convert(policy.WopiPolicy),
                    default(BandwidthPolicy),
                    EnumConverter<Generated.DesktopOpenInOfficeOnlinePolicy, DesktopOpenInOfficeOnlinePolicy>.Convert(policy.DesktopOpenInOfficeOnlinePolicy), 
                    policy.WopiSupportedFileTypes,
                    null);
        }

        /// <summary>
        /// Copies path, virtual path and favourite flag, and converts the sync point id with
        /// ToThriftSyncPointId. ToClientDownloadedFile passes the same four values back
        /// positionally.
        /// </summary>
        public static Generated.DownloadedFile ToThriftDownloadedFile(this DownloadedFile downloadedFile)
        {
            return new Generated.DownloadedFile
                       {
                           Path = downloadedFile.Path,
                           VirtualPath = downloadedFile.VirtualPath,
                           SyncPointId = ToThriftSyncPointId(downloadedFile.SyncPointId),
                           IsFavorited = downloadedFile.IsFavorited
                       };
        }

        /// <summary>
        /// Rebuilds the downloaded file with the sync point id converted back by
        /// ToClientSyncPointId.
        /// </summary>
        public static DownloadedFile ToClientDownloadedFile(this Generated.DownloadedFile downloadedFile)
        {
            return new DownloadedFile(downloadedFile.Path, downloadedFile.VirtualPath, ToClientSyncPointId(downloadedFile.SyncPointId), downloadedFile.IsFavorited);
        }

        /// <summary>
        /// A deleted file is just its path and the converted sync point id. ToClientDeletedFile
        /// reverses both.
        /// </summary>
        public static Generated.DeletedFile ToThriftDeletedFile(this DeletedFile deletedFile)
        {
            return new Generated.DeletedFile
                       {
                            Path = deletedFile.Path,
                            SyncPointId = ToThriftSyncPointId(deletedFile.SyncPointId)
                       };
        }

        public static DeletedFile ToClientDeletedFile(this Generated.DeletedFile deletedFile)
        {
            return new DeletedFile(deletedFile.Path, ToClientSyncPointId(deletedFile.SyncPointId));
        }

        /// <summary>
        /// Serialises the update's XmlDocument to text and sends it with the version fields.
        /// NewestVersion is sent as Version.ToString(), which new Version in
        /// ToClientUpdateAvailable parses back. The URLs, LastSupported and ForceClientUpgrade are
        /// copied unchanged.
        /// </summary>
        public static Generated.UpdateAvailable ToThriftUpdateAvailable(this Dordalor.Client.UpdateAvailable updateAvailable)
        {
            var stringWriter = new StringWriter();
            XmlTextWriter xw = new XmlTextWriter(stringWriter);
            // WriteTo writes every node of the document through the XmlTextWriter into the
            // StringWriter. The StringWriter's text becomes UpgradeXml below.
            updateAvailable.XmlDocument.WriteTo(xw);

            return new Generated.UpdateAvailable
                       {
                           NewestVersion = updateAvailable.NewestVersion.ToString(),
                           NewestVersionUrl = updateAvailable.NewestVersionUrl,
                           LastSupported = updateAvailable.LastSupported,
                           LastSupportedUrl = updateAvailable.LastSupportedUrl,
                           ForceClientUpgrade = updateAvailable.ForceClientUpgrade,
                           UpgradeXml = stringWriter.ToString()
                       };
        }

        /// <summary>
        /// Parses UpgradeXml back into a document with XmlDocumentSecureLoader.LoadFromString.
        /// NewestVersion is parsed with new Version, which throws on a malformed string, for
        /// example one with a single component such as "3" or a non-numeric part.
        /// </summary>
        public static Dordalor.Client.UpdateAvailable ToClientUpdateAvailable(this Generated.UpdateAvailable updateAvailable)
        {
            var xmlDocument = XmlDocumentSecureLoader.LoadFromString(updateAvailable.UpgradeXml);
            return new UpdateAvailable(new Version(updateAvailable.NewestVersion),
                                       updateAvailable.NewestVersionUrl,
                                       updateAvailable.LastSupported,
                                       updateAvailable.LastSupportedUrl,
                                       updateAvailable.ForceClientUpgrade,
                                       xmlDocument);
        }

        /// <summary>
        /// Copies the quota counters and storage capacity. The storage endpoint and user ids become
        /// 16-byte arrays, and the ownership and allocation type go through EnumConverter.
        /// </summary>
        public static Generated.Quota ToThriftQuota(this Sync.Quota quota)
        {
            return new Generated.Quota
                       {
                           ActiveBytes = quota.ActiveBytes,
                           AvailableBytes = quota.AvailableBytes,
                           StorageEndpointId = quota.StorageEndpointId.ToByteArray(),
                           RegionalOrchestrationLayerId = quota.RegionalOrchestrationLayerId,
                           PreviousVersionBytes = quota.PreviousVersionBytes,
                           DeletedBytes = quota.DeletedBytes,
                           UserId = quota.UserId.ToByteArray(),
                           QuotaOwnership =
                               EnumConverter<Dordalor.Client.Rest.QuotaOwnership, Generated.QuotaOwnership>.Convert(
                                   quota.QuotaOwnership),
                           QuotaAllocationType =
                               EnumConverter<Dordalor.Client.Rest.QuotaAllocationType, Generated.QuotaAllocationType>
                                   .Convert(quota.QuotaAllocationType), 
                           StorageCapacityInBytes = quota.StorageCapacityInBytes
                       };
        }

        /// <summary>
        /// Rebuilds a quota positionally, and both id arrays must be 16 bytes long for new Guid.
        /// The final constructor argument is always false, because the message carries nothing for
        /// it.
        /// </summary>
        public static Sync.Quota ToClientQuota(this Generated.Quota quota)
        {
            return new Sync.Quota(quota.ActiveBytes, quota.AvailableBytes, new Guid(quota.StorageEndpointId),
                                  quota.RegionalOrchestrationLayerId, quota.PreviousVersionBytes, quota.DeletedBytes, new Guid(quota.UserId),
                                  EnumConverter<Generated.QuotaOwnership, Rest.QuotaOwnership>.Convert(
                                      quota.QuotaOwnership),
                                  EnumConverter<Generated.QuotaAllocationType, Rest.QuotaAllocationType>.Convert(
                                      quota.QuotaAllocationType),
                                  quota.StorageCapacityInBytes,
                                  false);
        }

        /// <summary>
        /// Copies the six SSO fields: start URL, success and error paths, the two argument names
        /// and the not-supported clause. ToThriftStorageEndpoint uses this for the parameters the
        /// endpoint generates.
        /// </summary>
        public static Generated.SSOParameters ToThriftSSOParameters(this SSOParameters ssoParameters)
        {
            return new Generated.SSOParameters
                       {
                           StartUrl = ssoParameters.StartUrl,
                           SuccessPath = ssoParameters.SuccessPath,
                           TokenArgName = ssoParameters.TokenArgName,
                           ErrorPath = ssoParameters.ErrorPath,
                           ErrorArgName = ssoParameters.ErrorArgName,
                           SsoNotSupportedClause = ssoParameters.SsoNotSupportedClause
                       };
        }

        /// <summary>
        /// Passes the six SSO fields back and null for the constructor's last argument, which the
        /// message does not carry.
        /// </summary>
        public static SSOParameters ToClientSSOParameters(this Generated.SSOParameters ssoParameters)
        {
            return new SSOParameters(
                                     ssoParameters.StartUrl,
                                     ssoParameters.SuccessPath,
                                     ssoParameters.TokenArgName,
                                     ssoParameters.ErrorPath,
                                     ssoParameters.ErrorArgName,
                                     ssoParameters.SsoNotSupportedClause,
                                     null);
        }

        /// <summary>
        /// Secure is taken from RequiresStorageAuthentication. The SSO parameters are generated
        /// again on every call. v1_0 is sent as 1, and every other protocol version is sent as
        /// 1.1.
        /// </summary>
        public static Generated.StorageEndpoint ToThriftStorageEndpoint(this Sync.StorageEndpoint storageEndpoint)
        {
            // Urls is copied into a new list with ToList, so the message does not share the
            // endpoint's collection, and a null Urls would throw. The endpoint id becomes a
            // 16-byte array.
            return new Generated.StorageEndpoint
                       {
                           Id = storageEndpoint.Id.ToByteArray(),
                           Name = storageEndpoint.Name,
                           Urls = storageEndpoint.Urls.ToList(),
                           Secure = storageEndpoint.RequiresStorageAuthentication,
                           SsoParameters = ToThriftSSOParameters(storageEndpoint.GenerateSSOParameters()),
                           AuthenticationMethod =
                               EnumConverter<AuthenticationMethod, Generated.AuthenticationMethod>.Convert(
                                   storageEndpoint.AuthenticationMethod),
                           TransferHttpProtocolVersion =
                               storageEndpoint.TransferHttpProtocolVersion == TransferHttpProtocolVersion.v1_0 ? 1 : 1.1,
                           IsDefault = storageEndpoint.IsDefault,
                           RegionalOrchestrationId = storageEndpoint.RegionalOrchestrationLayerId,
                           CertificateThumbprint = storageEndpoint.CertificateThumbprint,
                           CertificateRequirementStatus = EnumConverter<CertificateAuthenticationStatus, Generated.CertificateAuthenticationStatus>.Convert(storageEndpoint.CertificateRequirementStatus),
                           SupportsWopi = storageEndpoint.SupportsWopi
                       };
        }

        /// <summary>
        /// Only a protocol value of exactly 1 maps back to v1_0, and any other number maps to
        /// v1_1. Example: 1 becomes v1_0, while 1.1 or 2 becomes v1_1. Id must be a 16-byte
        /// array.
        /// </summary>
        public static Sync.StorageEndpoint ToClientStorageEndpoint(this Generated.StorageEndpoint storageEndpoint)
        {
            // The arguments are positional. The protocol version is passed before the URL list,
            // and the constructor gets null for the one argument that has no message field. The
            // endpoint id array must be 16 bytes long.
            return new Sync.StorageEndpoint(
                                 new Guid(storageEndpoint.Id), 
                                 storageEndpoint.Name,
                                 storageEndpoint.RegionalOrchestrationId,
                                 storageEndpoint.TransferHttpProtocolVersion == 1 ? TransferHttpProtocolVersion.v1_0 : TransferHttpProtocolVersion.v1_1,
                                 storageEndpoint.Urls.ToList(),
                                 EnumConverter<Generated.AuthenticationMethod, AuthenticationMethod>.Convert(
                                     storageEndpoint.AuthenticationMethod),
                                 storageEndpoint.IsDefault,
                                 storageEndpoint.IrmEnabled,
                                 storageEndpoint.CertificateThumbprint,
                                 EnumConverter<Generated.CertificateAuthenticationStatus, CertificateAuthenticationStatus>.Convert(storageEndpoint.CertificateRequirementStatus),
                                 null,
                                 storageEndpoint.SupportsWopi);
        }

        /// <summary>
        /// Wraps a storage endpoint converted with ToThriftStorageEndpoint together with the
        /// user-request and mandatory flags, so the endpoint conversion rules apply here too.
        /// </summary>
        public static Generated.StorageEndpointTokenRequiredMessage ToThriftStorageEndpointTokenRequiredMessage(this Dordalor.Client.StorageEndpointTokenRequiredMessage storageEndpointTokenRequiredMessage)
        {
            return new Generated.StorageEndpointTokenRequiredMessage
                       {
                           StorageEndpoint = ToThriftStorageEndpoint(storageEndpointTokenRequiredMessage.StorageEndpoint),
                           IsUserRequest = storageEndpointTokenRequiredMessage.IsUserRequest,
                           Mandatory = storageEndpointTokenRequiredMessage.Mandatory
                       };   
        }

        /// <summary>
        /// The constructor takes Mandatory before IsUserRequest. Both are bools, so swapping them
        /// would compile and silently change the meaning of the message.
        /// </summary>
        public static Dordalor.Client.StorageEndpointTokenRequiredMessage ToClientStorageEndpointTokenRequiredMessage(this Generated.StorageEndpointTokenRequiredMessage storageEndpointTokenRequiredMessage)
        {
            return new Dordalor.Client.StorageEndpointTokenRequiredMessage(ToClientStorageEndpoint(storageEndpointTokenRequiredMessage.StorageEndpoint), storageEndpointTokenRequiredMessage.Mandatory, storageEndpointTokenRequiredMessage.IsUserRequest);
        }

        /// <summary>
        /// A group is its id and name. The id array must be 16 bytes long, or new Guid throws.
        /// </summary>
        public static Sync.Group ToClientType(this Generated.Group group)
        {
            return new Sync.Group(new Guid(group.Id), group.Name);
        }
        
        /// <summary>
        /// The reverse of the group converter above; the id becomes a 16-byte array.
        /// </summary>
        public static Dordalor.Client.Service.Thrift.Generated.Group ToThriftType(this Sync.Group group)
        {
            return new Generated.Group
                {
                    Id = group.Id.ToByteArray(),
                    Name = group.Name
                };
        }

        /// <summary>
        /// A null message is still sent. It becomes one holding the empty GUID with DisplayMessage
        /// true, which matches what ToClientInvalidMachineMessage builds for a null message.
        /// Otherwise the GUID and the display flag are copied.
        /// </summary>
        public static Dordalor.Client.Service.Thrift.Generated.InvalidMachineMessage ToThriftInvalidMachineMessage(this InvalidMachineMessage invalidMachineMessage)
        {
            if (invalidMachineMessage == null)
            {
                return new Dordalor.Client.Service.Thrift.Generated.InvalidMachineMessage
                           {
                               Guid = Guid.Empty.ToByteArray(),
                               DisplayMessage = true
                           };
            }
            return new Dordalor.Client.Service.Thrift.Generated.InvalidMachineMessage
                       {
                           Guid = invalidMachineMessage.Guid.ToByteArray(),
                           DisplayMessage = invalidMachineMessage.DisplayMessage
                       };
        }

        /// <summary>
        /// For a null message, builds the same default that ToThriftInvalidMachineMessage sends: an
        /// empty GUID with DisplayMessage true. That GUID is parsed from the empty GUID's own
        /// string form, which yields the empty GUID again. Otherwise the GUID is rebuilt from its
        /// 16 bytes.
        /// </summary>
        public static Dordalor.Client.InvalidMachineMessage ToClientInvalidMachineMessage(this Dordalor.Client.Service.Thrift.Generated.InvalidMachineMessage invalidMachineMessage)
        {
            if (invalidMachineMessage == null)
            {
                return new Dordalor.Client.InvalidMachineMessage(new Guid(Guid.Empty.ToString()), true);
            }
            return new Dordalor.Client.InvalidMachineMessage(new Guid(invalidMachineMessage.Guid), invalidMachineMessage.DisplayMessage);
        }

        /// <summary>
        /// A null message becomes one with no endpoint, no sync point and notification mode None,
        /// and ToClientType reads that back as a client message with the same three values.
        /// Otherwise the endpoint, sync point and mode go through this class's converters, and a
        /// null SyncPoint stays null.
        /// </summary>
        public static Dordalor.Client.Service.Thrift.Generated.CertificateRequiredMessage ToThriftType(this CertificateRequiredMessage certificateRequiredMessage)
        {
            if (certificateRequiredMessage == null)
            {
                return new Dordalor.Client.Service.Thrift.Generated.CertificateRequiredMessage
                           {
                               StorageEndpoint = null,
                               SyncPoint = null,
                               UserNotificationMode = Generated.UserNotificationMode.None
                           };
            }
            return new Dordalor.Client.Service.Thrift.Generated.CertificateRequiredMessage
                       {
                           StorageEndpoint = ToThriftStorageEndpoint(certificateRequiredMessage.StorageEndpoint), 
                           SyncPoint = ToThriftSyncPoint(certificateRequiredMessage.SyncPoint), 
                           UserNotificationMode = EnumConverter<Certificates.UserNotificationMode, Generated.UserNotificationMode>.Convert(certificateRequiredMessage.UserNotificationMode)
                       };
        }

        /// <summary>
        /// The mirror of the converter above. Null gives two nulls and None. Otherwise the parts go
        /// through ToClientStorageEndpoint, ToClientSyncPoint and EnumConverter.
        /// </summary>
        public static Dordalor.Client.CertificateRequiredMessage ToClientType(this Dordalor.Client.Service.Thrift.Generated.CertificateRequiredMessage certificateRequiredMessage)
        {
            if (certificateRequiredMessage == null)
            {
                return new Dordalor.Client.CertificateRequiredMessage(null, null, Certificates.UserNotificationMode.None);
            }
            return new Dordalor.Client.CertificateRequiredMessage(ToClientStorageEndpoint(certificateRequiredMessage.StorageEndpoint), ToClientSyncPoint(certificateRequiredMessage.SyncPoint), EnumConverter<Generated.UserNotificationMode, Certificates.UserNotificationMode>.Convert(certificateRequiredMessage.UserNotificationMode));
        }

        /// <summary>
        /// Reuses ToThriftQuota and ToThriftStorageEndpoint, so their rules, such as the 16-byte
        /// ids and the protocol-version mapping, apply to this event too. The Over value is copied
        /// unchanged.
        /// </summary>
        public static Dordalor.Client.Service.Thrift.Generated.OverQuotaEventArgs ToThriftOverQuotaEventArgs(this OverQuotaEventArgs overQuotaEventArgs)
        {
            return new Dordalor.Client.Service.Thrift.Generated.OverQuotaEventArgs
                       {
                           Quota = ToThriftQuota(overQuotaEventArgs.Quota),
                           Over = overQuotaEventArgs.Over,
                           StorageEndpoint = ToThriftStorageEndpoint(overQuotaEventArgs.StorageEndpoint)
                       };
        }

        /// <summary>
        /// Rebuilds quota and endpoint with their own converters. The quota's trailing constructor
        /// flag is therefore false, and the endpoint gets null for the argument the message lacks.
        /// </summary>
        public static OverQuotaEventArgs ToClientOverQuotaEventArgs(this Generated.OverQuotaEventArgs
                                                                         overQuotaEventArgs)
        {
            return new Client.OverQuotaEventArgs(ToClientQuota(overQuotaEventArgs.Quota), overQuotaEventArgs.Over, ToClientStorageEndpoint(overQuotaEventArgs.StorageEndpoint));
        }

        /// <summary>
        /// Combines the quota, storage endpoint and sync point converters with the failure reason
        /// from EnumConverter. A null SyncPoint stays null through ToThriftSyncPoint.
        /// </summary>
        public static Dordalor.Client.Service.Thrift.Generated.UploadFailedEventArgs ToThriftUploadFailedEventArgs(this UploadFailedEventArgs uploadFailedEventArgs)
        {
            return new Dordalor.Client.Service.Thrift.Generated.UploadFailedEventArgs
                       {
                           Quota = ToThriftQuota(uploadFailedEventArgs.Quota),
                           StorageEndpoint = ToThriftStorageEndpoint(uploadFailedEventArgs.StorageEndpoint),
                           SyncPoint = ToThriftSyncPoint(uploadFailedEventArgs.SyncPoint),
                           UploadFailureReason = EnumConverter<UploadFailureReason, Generated.UploadFailureReason>.Convert(uploadFailedEventArgs.UploadFailureReason)
                       };
        }

        /// <summary>
        /// The reverse of the converter above, using the matching ToClient converters. Arguments
        /// are passed positionally in quota, endpoint, sync point, reason order.
        /// </summary>
        public static UploadFailedEventArgs ToClientUploadFailedEventArgs(this Generated.UploadFailedEventArgs
                                                                         uploadFailedEventArgs)
        {
            return new Client.UploadFailedEventArgs(ToClientQuota(uploadFailedEventArgs.Quota), ToClientStorageEndpoint(uploadFailedEventArgs.StorageEndpoint), ToClientSyncPoint(uploadFailedEventArgs.SyncPoint), EnumConverter<Generated.UploadFailureReason, UploadFailureReason>.Convert(uploadFailedEventArgs.UploadFailureReason));
        }

        /// <summary>
        /// Sends the path as the string from CalculateOriginalPath, and the state as the 19
        /// booleans from ToThriftItemState.
        /// </summary>
        public static Generated.FileSystemItemChangedEventArgs ToThriftFileSystemItemChangedEventArgs(this FileSystemItemStateChangedEventArgs fileSystemItemStateChangedEventArgs)
        {
            return new Generated.FileSystemItemChangedEventArgs
                       {
                           Path = fileSystemItemStateChangedEventArgs.SyncPath.CalculateOriginalPath(),
                           FileSystemState = ToThriftItemState(fileSystemItemStateChangedEventArgs.FileSystemState)
                       };
        }

        /// <summary>
        /// Rebuilds the SyncPath from the path string and the flags with ToClientItemState. Any
        /// client bits outside the 19 named states were already dropped when the message was built.
        /// </summary>
        public static FileSystemItemStateChangedEventArgs ToClientSystemItemChangedEventArgs(this Generated.FileSystemItemChangedEventArgs fileSystemItemChangedEventArgs)
        {
            return new FileSystemItemStateChangedEventArgs(new SyncPath(fileSystemItemChangedEventArgs.Path),
                                                  ToClientItemState(
                                                      fileSystemItemChangedEventArgs
                                                          .FileSystemState));
        }

        /// <summary>
        /// Rebuilds a nested sync point entry from its name, owner id and path. The owner id array
        /// must be 16 bytes long.
        /// </summary>
        public static MigrateNestedSyncPoints.NestedSyncPointInfo ToClientNestedSyncPointInfo(this Generated.NestedSyncPointInfo info)
        {
            return new MigrateNestedSyncPoints.NestedSyncPointInfo(info.SyncPointName, new Guid(info.OwnerId), info.Path);
        }

        /// <summary>
        /// The owner id becomes a 16-byte array, and the name and path are copied unchanged.
        /// </summary>
        public static Generated.NestedSyncPointInfo ToThriftNestedSyncPointInfo(this MigrateNestedSyncPoints.NestedSyncPointInfo info)
        {
            return new Generated.NestedSyncPointInfo
            {
                SyncPointName = info.SyncPointName,
                OwnerId = info.OwnerID.ToByteArray(),
                Path = info.Path
            };
        }

        /// <summary>
        /// The nested entries are passed as a deferred Select, so each one is converted when the
        /// sequence is enumerated. The CSV text is copied unchanged.
        /// </summary>
        public static MigrateNestedSyncPoints ToClientMigrateNestedSyncPoints(this Generated.MigrateNestedSyncPoints migrateNestedSyncPoints)
        {
            return new MigrateNestedSyncPoints(migrateNestedSyncPoints.NestedSyncPoints.Select(ToClientNestedSyncPointInfo), migrateNestedSyncPoints.NestingCSV);
        }

        /// <summary>
        /// Converts the entries eagerly with ToList, so the message holds converted entries rather
        /// than a query over the client object.
        /// </summary>
        public static Generated.MigrateNestedSyncPoints ToThrifMigrateNestedSyncPoints(this MigrateNestedSyncPoints migrateNestedSyncPoints)
        {
            return new Generated.MigrateNestedSyncPoints
            {
                NestedSyncPoints = migrateNestedSyncPoints.NestedSyncPoints.Select(ToThriftNestedSyncPointInfo).ToList(),
                NestingCSV = migrateNestedSyncPoints.NestingCSV
            };
        }

        /// <summary>
        /// Copies the user's id as bytes, the email address and the names. The company goes through
        /// IfNotNull with ToThriftType, and the account type goes through EnumConverter.
        /// </summary>
        public static Generated.User ToThriftType(this Rest.User user)
        {
            return new Generated.User
                       {
                           Id = user.Id.ToByteArray(),
                           EmailAddress = user.EmailAddress,
                           FirstName = user.FirstName,
                           LastName = user.LastName,
                           Company = user.Company.IfNotNull(c => c.ToThriftType()),
                           AccountType = EnumConverter<Rest.AccountType, Generated.AccountType>.Convert(user.AccountType)
                       };
        }

        /// <summary>
        /// The reverse of the user converter above. The id array must be 16 bytes long, and the
        /// company goes through IfNotNull with ToClientType.
        /// </summary>
        public static Client.Rest.User ToClientType(this Generated.User user)
        {
            return new Client.Rest.User
                       {
                           Id = new Guid(user.Id),
                           EmailAddress = user.EmailAddress,
                           FirstName = user.FirstName,
                           LastName = user.LastName,
                           Company = user.Company.IfNotNull(c => c.ToClientType()),
                           AccountType = EnumConverter<Generated.AccountType, Rest.AccountType>.Convert(user.AccountType)
                       };
        }

        /// <summary>
        /// OriginalRolId is widened to long? and sent through the NullableI64 overload of
        /// ToThriftType, so a missing value travels as a null wrapper and a present one as its
        /// value.
        /// </summary>
        public static Generated.ParticipantUser ToThriftType(this Client.Sync.ParticipantUser user)
        {
            return new Dordalor.Client.Service.Thrift.Generated.ParticipantUser
            {
                Id = user.Id.ToByteArray(),
                EmailAddress = user.EmailAddress,
                FirstName = user.FirstName,
                LastName = user.LastName,
                Status = EnumConverter<AccountStatus, Generated.AccountStatus>.Convert(user.Status),
                OriginalRolId =(user.OriginalRolId.HasValue ? ((long?)user.OriginalRolId.GetValueOrDefault()) : ((long?)null)).ToThriftType()
            };
        }

        /// <summary>
        /// ToClientType on the NullableI64 is called twice, once to test for a value and once to
        /// read it, and each call only reads the wrapper. The long is narrowed to int with an
        /// explicit cast. In an unchecked context, a value outside the int range wraps instead of
        /// throwing.
        /// </summary>
        public static Client.Sync.ParticipantUser ToClientType(this Generated.ParticipantUser user)
        {
            return new Client.Sync.ParticipantUser
                       (new Guid(user.Id),
                        user.EmailAddress,
                        user.FirstName,
                        user.LastName,
                        EnumConverter<Generated.AccountStatus, AccountStatus>.Convert(user.Status),
                        ToClientType(user.OriginalRolId).HasValue ? ((int?)ToClientType(user.OriginalRolId).GetValueOrDefault()) : ((int?)null));
        }

        /// <summary>
        /// Copies id, email and names. The client type's ID and Email map to the message's Id and
        /// EmailAddress.
        /// </summary>
        public static Generated.UserSuggestion ToThriftType(this Dordalor.Client.Rest.UserSuggestResult user)
        {
            return new Dordalor.Client.Service.Thrift.Generated.UserSuggestion
            {
                Id = user.ID,
                EmailAddress = user.Email,
                FirstName = user.FirstName,
                LastName = user.LastName
            };
        }

        /// <summary>
        /// The reverse mapping: the message's Id and EmailAddress go back into ID and Email.
        /// </summary>
        public static Client.Rest.UserSuggestResult ToClientType(this Dordalor.Client.Service.Thrift.Generated.UserSuggestion user)
        {
            return new Dordalor.Client.Rest.UserSuggestResult
            {
                ID = user.Id,
                Email = user.EmailAddress,
                FirstName = user.FirstName,
                LastName = user.LastName
            };
        }
        /// <summary>
        /// A company is its id, sent as a 16-byte array, and its name.
        /// </summary>
        public static Generated.Company ToThriftType(this Rest.Company company)
        {
            return new Generated.Company
                       {
                           Id = company.Id.ToByteArray(),
                           Name = company.Name
                       };
        }

        /// <summary>
        /// The id array must be 16 bytes long for new Guid.
        /// </summary>
        public static Client.Rest.Company ToClientType(this Generated.Company company)
        {
            return new Client.Rest.Company
                       {
                           Id = new Guid(company.Id),
                           Name = company.Name
                       };
        }

        /// <summary>
        /// A sync point id is the pair of the regional sync point id and the regional orchestration
        /// layer id. Both are copied unchanged, and ToClientSyncPointId rebuilds the pair.
        /// </summary>
        public static Generated.SyncPointId ToThriftSyncPointId(this SyncPointId clientSyncPointId)
        {
            return new Generated.SyncPointId
                       {
                            RegionalSyncpointId = clientSyncPointId.Id,
                            RegionalOrchestrationId = clientSyncPointId.RegionalOrchestrationLayerId
                       };
        }

        /// <summary>
        /// Converts the embedded sync point with ToThriftSyncPoint, so null stays null, and passes
        /// PathDetails through unchanged.
        /// </summary>
        public static Generated.BrowseSyncpointDetails ToThriftBrowseSyncpointDetails(this BrowseSyncpointDetails syncpointDetails)
        {
            return new Generated.BrowseSyncpointDetails
                   {
                       Syncpoint = ToThriftSyncPoint(syncpointDetails.Syncpoint),
                       PathDetails = syncpointDetails.PathDetails
                   };
        }

        /// <summary>
        /// The reverse: the sync point goes through ToClientSyncPoint, and PathDetails is passed to
        /// the constructor unchanged.
        /// </summary>
        public static BrowseSyncpointDetails ToBrowseSyncpointDetails(this Generated.BrowseSyncpointDetails syncpointDetails)
        {
            return new BrowseSyncpointDetails(ToClientSyncPoint(syncpointDetails.Syncpoint), syncpointDetails.PathDetails);
        }

        /// <summary>
        /// Rebuilds the pair with the regional sync point id first and the orchestration layer id
        /// second, in the constructor's parameter order.
        /// </summary>
        public static Sync.SyncPointId ToClientSyncPointId(this Generated.SyncPointId thriftSyncPointId)
        {
            return new Sync.SyncPointId(thriftSyncPointId.RegionalSyncpointId, thriftSyncPointId.RegionalOrchestrationId);
        } 

        /// <summary>
        /// Copies the orchestration layer's id, name, the three URLs and the IsHome and HasData
        /// flags unchanged.
        /// </summary>
        public static Generated.RegionalOrchestrationLayer ToThriftRegionalOrchestrationLayer(this Sync.RegionalOrchestrationLayer clientRegionalOrchestrationLayer)
        {
            return new Generated.RegionalOrchestrationLayer
                   {
                       Id = clientRegionalOrchestrationLayer.Id,
                       Name = clientRegionalOrchestrationLayer.Name,
                       ExtendedMetadataUrl = clientRegionalOrchestrationLayer.ExtendedMetadataUrl,
                       ServiceBaseUrl = clientRegionalOrchestrationLayer.ServiceBaseUrl,
                       MyWebsiteBaseUrl = clientRegionalOrchestrationLayer.MyWebsiteBaseUrl,
                       IsHome = clientRegionalOrchestrationLayer.IsHome,
                       HasData = clientRegionalOrchestrationLayer.HasData
                   };
        }

        /// <summary>
        /// Passes the same seven values positionally. The three URL strings are neighbours of the
        /// same type, so their order must follow the constructor's parameters.
        /// </summary>
        public static Sync.RegionalOrchestrationLayer ToClientRegionalOrchestrationLayer(this Generated.RegionalOrchestrationLayer thriftRegionalOrchestrationLayer)
        {
            return new Sync.RegionalOrchestrationLayer(
                thriftRegionalOrchestrationLayer.Id,
                thriftRegionalOrchestrationLayer.Name,
                thriftRegionalOrchestrationLayer.ExtendedMetadataUrl,
                thriftRegionalOrchestrationLayer.ServiceBaseUrl,
                thriftRegionalOrchestrationLayer.MyWebsiteBaseUrl,
                thriftRegionalOrchestrationLayer.IsHome,
                thriftRegionalOrchestrationLayer.HasData);
        }

        /// <summary>
        /// The client's FileName goes into the message's FilePath. ToClientFileAndProcess passes it
        /// back as the first constructor argument.
        /// </summary>
        public static Generated.FileAndProcess ToThriftFileAndProcess(this Dordalor.Client.FileAndProcess fileAndProcess)
        {
            return new Generated.FileAndProcess
                       {
                           FilePath = fileAndProcess.FileName,
                           ProcessName = fileAndProcess.ProcessName
                       };
        }

        public static Dordalor.Client.FileAndProcess ToClientFileAndProcess(this Generated.FileAndProcess fileAndProcess)
        {
            return new Dordalor.Client.FileAndProcess(fileAndProcess.FilePath, fileAndProcess.ProcessName);
        }

        /// <summary>
        /// Converts the reason with EnumConverter, and each open file with ToThriftFileAndProcess,
        /// into a new list.
        /// </summary>
        public static CancelExitResult ToThriftCancelExitResult(this Client.Events.CancelExitResult result)
        {
            return new CancelExitResult
                       {
                           Reason = EnumConverter<Client.Events.CancelExitReason, Generated.CancelExitReason>.Convert(result.Reason),
                           OpenFiles = result.OpenFiles.Select(fp => fp.ToThriftFileAndProcess()).ToList()
                       };
        }

        /// <summary>
        /// The reverse of the converter above, building the open-file list with
        /// ToClientFileAndProcess.
        /// </summary>
        public static Client.Events.CancelExitResult ToClientCancelExitResult(this CancelExitResult result)
        {
            return new Client.Events.CancelExitResult(EnumConverter<Generated.CancelExitReason, Client.Events.CancelExitReason>.Convert(result.Reason), result.OpenFiles.Select(fp => fp.ToClientFileAndProcess()).ToList());
        }

        /// <summary>
        /// Sends the path string from CalculateOriginalPath and the reason converted from
        /// Drive.CanNotFavoriteReason.
        /// </summary>
        public static Generated.CanNotFavoriteEventArgs ToThriftCanNotFavoriteEventArgs(this CanNotFavoriteEventArgs canNotFavoriteEventArgs)
        {
            return new Generated.CanNotFavoriteEventArgs
                       {
                           Path = canNotFavoriteEventArgs.SyncPath.CalculateOriginalPath(), Reason = EnumConverter<Drive.CanNotFavoriteReason, Generated.CanNotFavoriteReason>.Convert(canNotFavoriteEventArgs.Reason)
                       };
        }

        /// <summary>
        /// Rebuilds the SyncPath from the sent string, and converts the reason back with
        /// EnumConverter.
        /// </summary>
        public static CanNotFavoriteEventArgs ToClientCanNotFavoriteEventArgs(
            this Generated.CanNotFavoriteEventArgs canNotFavoriteEventArgs)
        {
            return new CanNotFavoriteEventArgs(new SyncPath(canNotFavoriteEventArgs.Path), EnumConverter<Generated.CanNotFavoriteReason, Drive.CanNotFavoriteReason>.Convert(canNotFavoriteEventArgs.Reason));
        }

        /// <summary>
        /// Sends only the path and the open action converted with EnumConverter.
        /// </summary>
        public static Generated.OpenFileInOfficeOnlineEventArgs ToThriftType(
            this OpenFileInOfficeOnlineEventArgs openFileInOfficeOnlineEventArgs)
        {
            return new Generated.OpenFileInOfficeOnlineEventArgs
                       {
                           Path = openFileInOfficeOnlineEventArgs.Path,
                           Action = EnumConverter<WopiOpenFileAction, Generated.WopiOpenFileAction>.Convert(openFileInOfficeOnlineEventArgs.Action),
                       };
        }

        /// <summary>
        /// Rebuilds the event from the path, the open action and the file lock case in the message,
        /// with each enum converted through EnumConverter.
        /// </summary>
        public static OpenFileInOfficeOnlineEventArgs ToClientType(
            this Generated.OpenFileInOfficeOnlineEventArgs openFileInOfficeOnlineEventArgs)
        {
            return new OpenFileInOfficeOnlineEventArgs(
                openFileInOfficeOnlineEventArgs.Path,
                EnumConverter<Generated.WopiOpenFileAction, WopiOpenFileAction>.Convert(openFileInOfficeOnlineEventArgs.Action),
                EnumConverter<Generated.WopiFileLockCase, WopiFileLockCase>.Convert(openFileInOfficeOnlineEventArgs.FileLockCase));
        }

        /// <summary>
        /// Copies the file count, folder count and used bytes into the generated message.
        /// </summary>
        public static Generated.UsedStorageSpaceInfo ToThriftUsedStorageSpaceInfo(this UsedStorageSpaceInfo value)
        {
            return new Generated.UsedStorageSpaceInfo
                       {
                           FilesCount = value.FilesCount,
                           FoldersCount = value.FoldersCount,
                           UsedBytes = value.UsedBytes,
                       };
        }

        /// <summary>
        /// The constructor takes used bytes, folder count and file count in that order, which
        /// differs from the order of the fields in ToThriftUsedStorageSpaceInfo.
        /// </summary>
        public static UsedStorageSpaceInfo ToClientUsedStorageSpaceInfo(this Generated.UsedStorageSpaceInfo value)
        {
            return new UsedStorageSpaceInfo(value.UsedBytes, value.FoldersCount, value.FilesCount);
        }

        /// <summary>
        /// Each of the three usage blocks goes through ToThriftUsedStorageSpaceInfo, and the
        /// free-space value is copied unchanged.
        /// </summary>
        public static Generated.LocalStorageSpaceInfo ToThriftLocalStorageSpaceInfo(this LocalStorageSpaceInfo value)
        {
            return new Generated.LocalStorageSpaceInfo
                       {
                           SyncDriveTrackedFiles = value.SyncDriveTrackedFiles.ToThriftUsedStorageSpaceInfo(),
                           SyncDriveFavorites = value.SyncDriveFavorites.ToThriftUsedStorageSpaceInfo(),
                           SyncDriveFreeSpace = value.SyncDriveFreeSpace,
                           DordalorFolders = value.DordalorFolders.ToThriftUsedStorageSpaceInfo(),
                       };
        }

        /// <summary>
        /// The constructor receives the folders block first, then favourites, then tracked files,
        /// then free space. This order has to follow the constructor's parameters, because the
        /// three blocks share one type.
        /// </summary>
        public static LocalStorageSpaceInfo ToClientLocalStorageSpaceInfo(this Generated.LocalStorageSpaceInfo value)
        {
            return new LocalStorageSpaceInfo(value.DordalorFolders.ToClientUsedStorageSpaceInfo(),
                                             value.SyncDriveFavorites.ToClientUsedStorageSpaceInfo(),
                                            value.SyncDriveTrackedFiles.ToClientUsedStorageSpaceInfo(),
                                             value.SyncDriveFreeSpace);
        }

        /// <summary>
        /// Always returns a wrapper, even for null, so a null string travels as a wrapper whose
        /// Value is null.
        /// </summary>
        public static NullableString ToThriftType(this string value)
        {
            return new NullableString
                       {
                            Value = value
                       };
        }

        public static string ToClientType(this NullableString thriftValue)
        {
            // A null wrapper gives null, and so does a wrapper whose Value is null, as
            // ToThriftType(string) produces for a null string.
            return thriftValue == null ? null : thriftValue.Value;
        }

        /// <summary>
        /// Converts both exclusion lists into new lists with ToThriftExclusion. An exclusion of an
        /// unknown type throws InvalidDataException and aborts the whole message.
        /// </summary>
        public static IncludePathMessage ToThriftIncludePathMessage(this Client.Service.IncludePathMessage includePathMessage)
        {   
            return new IncludePathMessage
                       {
                           Path = includePathMessage.Path,
                           ExclusionsToRemove = includePathMessage.ExclusionsToRemove.Select(e => e.ToThriftExclusion()).ToList(),
                           RemainingExclusions = includePathMessage.RemainingExclusions.Select(e => e.ToThriftExclusion()).ToList()
                       };
        }

        /// <summary>
        /// Needs the service locator because every client exclusion built in ToClientExclusion
        /// takes it. Both lists are materialized with ToList.
        /// </summary>
        public static Client.Service.IncludePathMessage ToClientIncludePathMessage(this IncludePathMessage includePathMessage, ServiceLocator serviceLocator)
        {
            return new Client.Service.IncludePathMessage(
                includePathMessage.Path, 
                includePathMessage.ExclusionsToRemove.Select(e => e.ToClientExclusion(serviceLocator)).ToList(),
                includePathMessage.RemainingExclusions.Select(e => e.ToClientExclusion(serviceLocator)).ToList());
        }

        /// <summary>
        /// Null gives a null wrapper, and a value gives a wrapper holding it.
        /// </summary>
        public static Generated.NullableBool ToThriftType(this bool? value)
        {
            return value == null ? null : new NullableBool { Value = value.Value };
        }

        public static bool? ToClientType(this Generated.NullableBool thriftValue)
        {
            // The null-conditional gives null for a null wrapper and otherwise the wrapped value.
            return thriftValue?.Value;
        }

        /// <summary>
        /// Same scheme for long?: null gives a null wrapper, and a value gives a wrapper holding
        /// it.
        /// </summary>
        public static Dordalor.Client.Service.Thrift.Generated.NullableI64 ToThriftType(this long? value)
        {
            return value == null ? null : new Dordalor.Client.Service.Thrift.Generated.NullableI64 { Value = value.Value };
        }

        public static long? ToClientType(this Generated.NullableI64 thriftValue)
        {
            // A null wrapper gives null, and otherwise the wrapped value.
            return thriftValue?.Value;
        }

        /// <summary>
        /// The permission goes through EnumConverter, the parent folder id through the wrapper
        /// overload of ToThriftType that matches its type, and the path is copied unchanged.
        /// </summary>
        public static OriginalPermission ToThriftType(this Rest.OriginalPermission permission)
        {
            return new OriginalPermission
                       {
                           Permission = EnumConverter<SharingPermission, Generated.SharingPermission>.Convert(permission.Permission),
                           ParentFolderId = ToThriftType(permission.ParentFolderId),
                           ParentFolderPath = permission.ParentFolderPath
                       };
        }

        /// <summary>
        /// The reverse: the parent folder id is read back with the matching ToClientType overload.
        /// </summary>
        public static Rest.OriginalPermission ToClientType(this OriginalPermission permission)
        {
            return new Rest.OriginalPermission
                       {
                           Permission = EnumConverter<Generated.SharingPermission, SharingPermission>.Convert(permission.Permission),
                           ParentFolderId = ToClientType(permission.ParentFolderId),
                           ParentFolderPath = permission.ParentFolderPath
                       };
        }

        /// <summary>
        /// User, group and inviter are each optional and go through IfNotNull with their
        /// ToThriftType converters. OriginalPermissions keeps null as null, and otherwise each
        /// entry is converted into a new list. ResharingAllowed crosses through a wrapper overload
        /// of ToThriftType.
        /// </summary>
        public static Generated.Participant ToThriftType(this Client.Sync.Participant participant)
        {
            return new Generated.Participant
                {
                    SyncPointId = participant.SyncPointId.ToThriftSyncPointId(),
                    User = participant.User.IfNotNull(u => u.ToThriftType()),
                    Group = participant.Group.IfNotNull(g => g.ToThriftType()),
                    Inviter = participant.Inviter.IfNotNull(i => i.ToThriftType()),
                    Permission = EnumConverter<Rest.SharingPermission, Generated.SharingPermission>.Convert(participant.Permission),
                    Mapped = participant.Mapped,
                    SharingInviteNote = participant.SharingInviteNote,
                    IsOwner = participant.IsOwner,
                    ResharingAllowed = participant.ResharingAllowed.ToThriftType(),
                    ParticipantResharingPolicy = EnumConverter<Rest.SyncPointParticipantResharingPolicy,Generated.SyncPointParticipantResharingPolicy>.Convert(participant.ParticipantResharingPolicy),
                    OriginalPermissions = participant.OriginalPermissions == null ? null : participant.OriginalPermissions.Select(o => o.ToThriftType()).ToList(),
                    IsExplicit = participant.IsExplicit
                };
        }

        /// <summary>
        /// The reverse of the participant converter above, with positional arguments.
        /// OriginalPermissions comes back as an array rather than a list, and null stays null.
        /// </summary>
        public static Client.Sync.Participant ToClientType(this Generated.Participant participant)
        {
            return new Client.Sync.Participant(
                participant.SyncPointId.ToClientSyncPointId(),
                participant.User.IfNotNull(u => u.ToClientType()),
                participant.Group.IfNotNull(g => g.ToClientType()),
                participant.Inviter.IfNotNull(i => i.ToClientType()),
                EnumConverter<Generated.SharingPermission, SharingPermission>.Convert(participant.Permission),
                participant.Mapped,
                participant.SharingInviteNote,
                participant.IsOwner,
                ToClientType(participant.ResharingAllowed),
                EnumConverter<Generated.SyncPointParticipantResharingPolicy, Rest.SyncPointParticipantResharingPolicy>.Convert(participant.ParticipantResharingPolicy),
                participant.OriginalPermissions == null ? null : participant.OriginalPermissions.Select(o => o.ToClientType()).ToArray(),
                participant.IsExplicit);
        }

        /// <summary>
        /// Null in, null out. Otherwise the network name, the network type from EnumConverter and
        /// both byte-per-second limits are copied.
        /// </summary>
        public static Client.Service.Thrift.Generated.BandwidthProfile ToThriftType(
            this Client.Bandwidth.BandwidthProfile bandwidthProfile)
        {
            if (bandwidthProfile == null)
            {
                return null;
            }
            return new Client.Service.Thrift.Generated.BandwidthProfile
                       {
                           NetworkName = bandwidthProfile.NetworkName,
                           NetworkType =
                               EnumConverter<Client.Bandwidth.NetworkType, Generated.NetworkType>
                               .Convert(bandwidthProfile.NetworkType),
                           MaxDownloadBytesPerSecond = bandwidthProfile.MaxDownloadBytesPerSecond,
                           MaxUploadBytesPerSecond = bandwidthProfile.MaxUploadBytesPerSecond
                       };
        }

        /// <summary>
        /// Null in, null out. Otherwise the four values are passed positionally, with the download
        /// limit before the upload limit.
        /// </summary>
        public static Client.Bandwidth.BandwidthProfile ToClientType(
            this Generated.BandwidthProfile bandwidthProfile)
        {
            if (bandwidthProfile == null)
            {
                return null;
            }
            return new Client.Bandwidth.BandwidthProfile(
                bandwidthProfile.NetworkName, 
                EnumConverter<Generated.NetworkType, Client.Bandwidth.NetworkType>
                    .Convert(bandwidthProfile.NetworkType),
                bandwidthProfile.MaxDownloadBytesPerSecond,
                bandwidthProfile.MaxUploadBytesPerSecond);
        }

        /// <summary>
        /// Converts the type, scan result and protection state, each through its own EnumConverter
        /// pairing.
        /// </summary>
        public static Generated.PolicyProtectionStatus ToThrift(
            this Sync.PolicyProtectionStatus policyProtectionStatus)
        {
            return new Generated.PolicyProtectionStatus
                       {
                           Type = EnumConverter<DasType, Generated.DasType>.Convert(policyProtectionStatus.Type),
                           ScanResult = EnumConverter<DasScanResultType, Generated.DasScanResultType>.Convert(policyProtectionStatus.ScanResult),
                           ProtectionState = EnumConverter<Sync.PolicyProtectionState, Generated.PolicyProtectionState>.Convert(policyProtectionStatus.ProtectionState),
                       };
        }

        /// <summary>
        /// Passes the three converted enums positionally in type, scan result, protection state
        /// order.
        /// </summary>
        public static Sync.PolicyProtectionStatus ToClient(
            this Generated.PolicyProtectionStatus policyProtectionStatus)
        {
            return new Sync.PolicyProtectionStatus(
                EnumConverter<Generated.DasType, DasType>.Convert(policyProtectionStatus.Type),
                EnumConverter<Generated.DasScanResultType, DasScanResultType>.Convert(policyProtectionStatus.ScanResult),
                EnumConverter<Generated.PolicyProtectionState, Sync.PolicyProtectionState>.Convert(policyProtectionStatus.ProtectionState));
        }

        /// <summary>
        /// The lock is optional and goes through IfNotNull with ToThrift(FileLock). The path is
        /// copied unchanged.
        /// </summary>
        public static FileLockEventArgs ToThrift(this Service.FileLockEventArgs fileLockEventArgs)
        {
            return new FileLockEventArgs
                   {
                       Path = fileLockEventArgs.Path, 
                       Lock = fileLockEventArgs.Lock.IfNotNull(fl => fl.ToThrift())
                   };
        }

        /// <summary>
        /// The reverse: the lock is read with ToClient(FileLock) through IfNotNull.
        /// </summary>
        public static Service.FileLockEventArgs ToClient(this FileLockEventArgs fileLockEventArgs)
        {
            return new Service.FileLockEventArgs(
                fileLockEventArgs.Path,
                fileLockEventArgs.Lock.IfNotNull(fl => fl.ToClient()));
        }

        /// <summary>
        /// Sends the path and the triggering action converted from Rest.FileLockTriggeringAction to
        /// the generated enum.
        /// </summary>
        public static FileLockRequestEventArgs ToThrift(this Service.FileLockRequestEventArgs fileLockRequestEventArgs)
        {
            return new FileLockRequestEventArgs
                   {
                       Path = fileLockRequestEventArgs.Path, 
                       TriggeringAction =
                           EnumConverter<Rest.FileLockTriggeringAction, FileLockTriggeringAction>.Convert(
                               fileLockRequestEventArgs.TriggeringAction)
                   };
        }

        /// <summary>
        /// Converts the triggering action back to the Rest enum and passes it after the path.
        /// </summary>
        public static Service.FileLockRequestEventArgs ToClient(this FileLockRequestEventArgs fileLockRequestEventArgs)
        {
            return new Service.FileLockRequestEventArgs(
                fileLockRequestEventArgs.Path,
                EnumConverter<FileLockTriggeringAction, Rest.FileLockTriggeringAction>.Convert(fileLockRequestEventArgs.TriggeringAction));
        }

        /// <summary>
        /// Sends the policy type converted with EnumConverter and the Area value unchanged.
        /// </summary>
        public static SystemSettingsChangedEventArgs ToThrift(this Client.Events.SystemSettingsChangedEventArgs systemSettingsChangedEventArgs)
        {
            return new SystemSettingsChangedEventArgs
                   {
                       PolicyType = 
                           EnumConverter<Client.SystemSettingsPolicyType, Thrift.Generated.SystemSettingsPolicyType>.Convert(systemSettingsChangedEventArgs.PolicyType),
                       Area = systemSettingsChangedEventArgs.Area,
                   };
        }

        /// <summary>
        /// Rebuilds the event from the converted policy type and the Area value.
        /// </summary>
        public static Client.Events.SystemSettingsChangedEventArgs ToClient(this SystemSettingsChangedEventArgs systemSettingsChangedEventArgs)
        {
            return new Client.Events.SystemSettingsChangedEventArgs(
                EnumConverter<Thrift.Generated.SystemSettingsPolicyType, Client.SystemSettingsPolicyType>.Convert(systemSettingsChangedEventArgs.PolicyType),
                systemSettingsChangedEventArgs.Area);
        }

        /// <summary>
        /// Serialises with the round-trip "O" format. That format keeps all seven fractional-second
        /// digits and writes Z for a UTC value, an offset for a local value and no suffix for an
        /// unspecified one.
        /// </summary>
        public static DateTimeStandardizedString ToThrift(this DateTime dateTime)
        {
            return new DateTimeStandardizedString
                   {
                       StandardizedString = dateTime.ToString("O")
                   };
        }

        /// <summary>
        /// Parses with the invariant culture. AssumeUniversal treats a string without an offset as
        /// UTC, and AdjustToUniversal converts one with an offset to UTC, so the result is a UTC
        /// DateTime. Example: a local time written with offset +02:00 comes back two hours earlier,
        /// marked Utc. An unspecified time keeps its clock value and is marked Utc.
        /// </summary>
        public static DateTime ToClient(this DateTimeStandardizedString dateTimeString)
        {
            return DateTime.Parse(
                dateTimeString.StandardizedString,  CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
        }

        /// <summary>
        /// Both dates go through the "O" string form above. Each owner id is optional: a present
        /// one is sent as 16 bytes, and a missing one as a null array, which BinaryToNullableGuid
        /// turns back into null.
        /// </summary>
        public static Generated.FileLock ToThrift(this Cache.FileLock fileLock)
        {
            return new Generated.FileLock
                   {
                       StartDateUtc = fileLock.StartDateUtc.ToThrift(),
                       ExpiresAtUtc = fileLock.ExpiresAtUtc.ToThrift(),
                       OwnerUserId = fileLock.OwnerUserId.HasValue ? fileLock.OwnerUserId.GetValueOrDefault().ToByteArray() : null,
                       OwnerDeviceId = fileLock.OwnerDeviceId.HasValue ? fileLock.OwnerDeviceId.GetValueOrDefault().ToByteArray() : null,
                       OwnerAppId = fileLock.OwnerAppId.HasValue ? fileLock.OwnerAppId.GetValueOrDefault().ToByteArray() : null,
                       OwnerAppName = fileLock.OwnerAppName
                   };
        }

        /// <summary>
        /// Rebuilds both dates with ToClient(DateTimeStandardizedString), so they come back marked
        /// Utc. The three owner ids are rebuilt by BinaryToNullableGuid.
        /// </summary>
        public static Cache.FileLock ToClient(this Generated.FileLock fileLock)
        {
            return new Cache.FileLock(
                fileLock.StartDateUtc.ToClient(), 
                fileLock.ExpiresAtUtc.ToClient(), 
                fileLock.OwnerUserId.BinaryToNullableGuid(),
                fileLock.OwnerDeviceId.BinaryToNullableGuid(), 
                fileLock.OwnerAppId.BinaryToNullableGuid(), 
                fileLock.OwnerAppName);
        }

        /// <summary>
        /// Null stays null. Any non-null array must be exactly 16 bytes long, or new Guid throws
        /// ArgumentException.
        /// </summary>
        private static Guid? BinaryToNullableGuid(this byte[] bytes)
        {
            return bytes == null ? (Guid?) null : new Guid(bytes);
        }

        /// <summary>
        /// The timestamp travels as DateTime.ToBinary, which encodes the Kind with the ticks, and
        /// DateTime.FromBinary in ToClient decodes it. Machine and user ids become 16-byte arrays,
        /// the path is the string from CalculateOriginalPath, and FileVersionId goes through a
        /// wrapper overload of ToThriftType.
        /// </summary>
        public static Dordalor.Client.Service.Thrift.Generated.FileInUse ToThrift(this Dordalor.Client.InUseNotifications.FileInUse fileInUse)
        {
            return new Dordalor.Client.Service.Thrift.Generated.FileInUse
                   {
                       Path = fileInUse.SyncPath.CalculateOriginalPath(),
                       FileVersionId = ToThriftType(fileInUse.FileVersionId),
                       Status = EnumConverter<Dordalor.Client.InUseNotifications.FileInUseStatus, FileInUseStatus>.Convert(fileInUse.Status),
                       AppType = EnumConverter<Dordalor.Client.InUseNotifications.OfficeAppType, OfficeAppType>.Convert(fileInUse.AppType),
                       CurrentMachine = fileInUse.CurrentMachine,
                       MachineGuid = fileInUse.MachineGuid.ToByteArray(),
                       UserGuid = fileInUse.UserGuid.ToByteArray(),
                       Timestamp = fileInUse.Timestamp.ToBinary(),
                   };
        }

        /// <summary>
        /// The constructor takes the app type before the status, the opposite of the field order in
        /// ToThrift, and both enums are converted separately. Both GUID arrays must be 16 bytes
        /// long.
        /// </summary>
        public static Dordalor.Client.InUseNotifications.FileInUse ToClient(this Dordalor.Client.Service.Thrift.Generated.FileInUse fileInUse)
        {
            return new Dordalor.Client.InUseNotifications.FileInUse(
                new SyncPath(fileInUse.Path),
                EnumConverter<OfficeAppType, Dordalor.Client.InUseNotifications.OfficeAppType>.Convert(fileInUse.AppType),
                EnumConverter<FileInUseStatus, Dordalor.Client.InUseNotifications.FileInUseStatus>.Convert(fileInUse.Status),
                fileInUse.CurrentMachine,
                new Guid(fileInUse.MachineGuid),
                new Guid(fileInUse.UserGuid),
                DateTime.FromBinary(fileInUse.Timestamp),
                fileInUse.FileVersionId.ToClientType());
        }

        /// <summary>
        /// Copies the setup and upgrade flags.
        /// </summary>
        public static ClientStartedMessage ToThriftClientStartedMessage(this Client.Events.ClientStartedMessage clientStartedMessage)
        {
            return new ClientStartedMessage
                   {
                       SetupWasPerformed = clientStartedMessage.SetupWasPerformed, 
                       IsUpgrade = clientStartedMessage.IsUpgrade
                   };
        }

        /// <summary>
        /// Passes SetupWasPerformed before IsUpgrade. Both are bools, so their order must follow
        /// the constructor's parameters.
        /// </summary>
        public static Client.Events.ClientStartedMessage ToClientClientStartedMessage(this ClientStartedMessage clientStartedMessage)
        {
            return new Client.Events.ClientStartedMessage(clientStartedMessage.SetupWasPerformed, clientStartedMessage.IsUpgrade);
        }

        /// <summary>
        /// The characters travel as the byte array that ConvertSecureStringToBytes produces.
        /// ToClientSecureString rebuilds a SecureString from those bytes with
        /// ConvertBytesToSecureString.
        /// </summary>
        public static Generated.SecureString ToThriftSecureString(this SecureString secureString)
        {
            return new Generated.SecureString {Characters = secureString.ConvertSecureStringToBytes()};
        }

        public static SecureString ToClientSecureString(this Generated.SecureString secureString)
        {
            return secureString.Characters.ConvertBytesToSecureString();
        }
    }
}
