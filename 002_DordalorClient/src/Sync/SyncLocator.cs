/*
 * Gathers the sync subsystem's shared wiring into one object, which holds named message channels
 * and service instances as settable properties. Every channel is created by an initializer when
 * the locator is built, so each locator owns its own channels unless a setter replaces them.
 * Services have no initializer and stay null until something assigns them. Objects lists the
 * services, but not the channels, in a fixed order. QuotaState in this document reaches members
 * with these names through serviceLocator.Sync, subscribing to StorageEndpointsRecieved and
 * reading RegionalOrchestrationLayerSet and QuotaSet. The file also declares an exception that
 * carries the sync point involved in a mapping conflict.
 */
using System;
using System.Collections.Generic;
using Retlang.Channels;
using Retlang.Core;
using Dordalor.Client.Cache;
using Dordalor.Client.Sync.FolderMigration;
using Dordalor.Client.Sync.Throttling;
using Dordalor.Client.Threading;

namespace Dordalor.Client.Sync {
    using g = global::g.awv;
    /// <summary>
    /// Raised with the SyncPoint that caused the conflict, so handlers can read it from the
    /// exception itself rather than parse the message.
    /// </summary>
    public class PathAlreadyMappedException : Exception {
        public PathAlreadyMappedException(SyncPoint syncPoint, string message)
            : base(message) {
            SyncPoint = syncPoint;
        }

        /// <summary>
        /// The setter is private, so only the constructor sets it, and it can be null if the caller
        /// passes null.
        /// </summary>
        public SyncPoint SyncPoint { get; private set; }
    }

    public class SyncLocator {
        /// <summary>
        /// Each channel gets its own name from the naming helper. Because these are instance
        /// initializers, two SyncLocator instances never share a channel object unless one is
        /// assigned through a setter.
        /// </summary>
        public IChannel<ISession> SessionStarted { get; set; } = new NamedChannel<ISession>(g.kal());
        /// <summary>
        /// Typed as object, so subscribers get no specific payload type. The same holds for the
        /// other object channels below.
        /// </summary>
        public IChannel<object> SyncPointsReady { get; set; } = new NamedChannel<object>(g.kam());
        public IChannel<TrackedFile> UploadNotNeeded { get; set; } = new NamedChannel<TrackedFile>(g.kan());
        public IChannel<FileSubmittedMessage> FileSubmitted { get; set; } = new NamedChannel<FileSubmittedMessage>(g.kao());
        public IChannel<FolderSubmittedMessage> FolderSubmitted { get; set; } = new NamedChannel<FolderSubmittedMessage>(g.kap());
        public IChannel<Rescan> Rescan { get; set; } = new NamedChannel<Rescan>(g.kaq());
        public IChannel<DownloadCountReceived> DownloadCountReceived { get; set; } = new NamedChannel<DownloadCountReceived>(g.kar());
        /// <summary>
        /// The name's spelling, like StorageEndpointsRecieved, is part of the public member name,
        /// and subscribers elsewhere use it exactly as written.
        /// </summary>
        public IChannel<SyncPointsRecieved> SyncPointsRecieved { get; set; } = new NamedChannel<SyncPointsRecieved>(g.kas());
        public IChannel<SyncPoint> SyncPointAdded { get; set; } = new NamedChannel<SyncPoint>(g.kat());
        /// <summary>
        /// The Modifying channel carries the SyncPoint itself, while SyncPointModified carries a
        /// separate SyncPointModified message. Code that moves between the two must account for the
        /// different payload types.
        /// </summary>
        public IChannel<SyncPoint> SyncPointModifying { get; set; } = new NamedChannel<SyncPoint>(g.kau());
        public IChannel<SyncPointModified> SyncPointModified { get; set; } = new NamedChannel<SyncPointModified>(g.kav());
        /// <summary>
        /// Three channels relate to deletion. Deleting and BeforeDelete pass the SyncPoint, and
        /// Deleted passes a SyncPointDeletedMessage.
        /// </summary>
        public IChannel<SyncPoint> SyncPointDeleting { get; set; } = new NamedChannel<SyncPoint>(g.kaw());
        public IChannel<SyncPoint> SyncPointBeforeDelete { get; set; } = new NamedChannel<SyncPoint>(g.kax());
        public IChannel<SyncPointDeletedMessage> SyncPointDeleted { get; set; } = new NamedChannel<SyncPointDeletedMessage>(g.kay());
        /// <summary>
        /// Mapped passes the SyncPoint, BeforeUnMap also passes the SyncPoint, and UnMapped passes
        /// a SyncPointUnMappedMessage.
        /// </summary>
        public IChannel<SyncPoint> SyncPointMapped { get; set; } = new NamedChannel<SyncPoint>(g.kaz());
        public IChannel<SyncPoint> SyncPointBeforeUnMap { get; set; } = new NamedChannel<SyncPoint>(g.kba());
        public IChannel<SyncPointUnMappedMessage> SyncPointUnMapped { get; set; } = new NamedChannel<SyncPointUnMappedMessage>(g.kbb());
        public IChannel<MappingChangedSyncPoints> SyncPointsMappingsChanged { get; set; } = new NamedChannel<MappingChangedSyncPoints>(g.kbc());
        /// <summary>
        /// QuotaState subscribes to this channel once, and its first message starts quota polling.
        /// </summary>
        public IChannel<IEnumerable<StorageEndpoint>> StorageEndpointsRecieved { get; set; } = new NamedChannel<IEnumerable<StorageEndpoint>>(g.kbd());
        public IChannel<IEnumerable<StorageEndpoint>> UpdateStorageEndpointsState { get; set; } = new NamedChannel<IEnumerable<StorageEndpoint>>(g.kbe());
        public IChannel<StorageEndpoint> StorageEndpointTokenChanged { get; set; } = new NamedChannel<StorageEndpoint>(g.kbf());
        public IChannel<StorageEndpoint> StorageEndpointCertificateChanged { get; set; } = new NamedChannel<StorageEndpoint>(g.kbg());
        public IChannel<StorageEndpointTokenRequiredMessage> StorageEndpointTokenRequired { get; set; } = new NamedChannel<StorageEndpointTokenRequiredMessage>(g.kbh());
        public IChannel<StorageEndpoint> SecureSessionTokenUpdateRequired { get; set; } = new NamedChannel<StorageEndpoint>(g.kbi());
        public IChannel<StorageEndpoint> StorageAccessTokenUpdateRequired { get; set; } = new NamedChannel<StorageEndpoint>(g.kbj());
        public IChannel<SyncPoint> SyncPointImplicitlyMapped { get; set; } = new NamedChannel<SyncPoint>(g.kbk());
        public IChannel<SyncPoint> SyncPointImplicitlyUnmapped { get; set; } = new NamedChannel<SyncPoint>(g.kbl());
        /// <summary>
        /// QuotaChanged carries a Quota value, and IsOverQuota carries OverQuotaEventArgs. These
        /// are separate channels, so a subscriber to one does not see the other.
        /// </summary>
        public IChannel<Quota> QuotaChanged { get; set; } = new NamedChannel<Quota>(g.kbm());
        public IChannel<OverQuotaEventArgs> IsOverQuota { get; set; } = new NamedChannel<OverQuotaEventArgs>(g.kbn());
        public IChannel<UploadFailedEventArgs> UploadFailed { get; set; } = new NamedChannel<UploadFailedEventArgs>(g.kbo());
        public IChannel<object> EventProcessorStarted { get; set; } = new NamedChannel<object>(g.kbp());
        public IChannel<object> EventProcessorCompleted { get; set; } = new NamedChannel<object>(g.kbq());
        public IChannel<RegionalOrchestrationLayersChangedArgs> RegionalOrchestrationLayersChanged { get; set; } = new NamedChannel<RegionalOrchestrationLayersChangedArgs>(g.kbr());
        public IChannel<object> RegionalOrchestrationLayersInitialized { get; set; } = new NamedChannel<object>(g.kbs());
        /// <summary>
        /// The payload is a bare int and not a message type.
        /// </summary>
        public IChannel<int> PollRegionalOrchestrationLayersRequired { get; set; } = new NamedChannel<int>(g.kbt());
        /// <summary>
        /// FileLocked and FileLockUpdated pass the TrackedFile, while FileUnlocked passes a
        /// FileUnlockedMessage.
        /// </summary>
        public IChannel<TrackedFile> FileLocked { get; set; } = new NamedChannel<TrackedFile>(g.kbu());
        public IChannel<TrackedFile> FileLockUpdated { get; set; } = new NamedChannel<TrackedFile>(g.kbv());
        public IChannel<FileUnlockedMessage> FileUnlocked { get; set; } = new NamedChannel<FileUnlockedMessage>(g.kbw());
        public IChannel<object> NumUnsubmittedFilesChanged { get; set; } = new NamedChannel<object>(g.kbx());
        public IChannel<object> NumUnsubmittedDirectoriesChanged { get; set; } = new NamedChannel<object>(g.kby());
        public IChannel<SyncPoint> FolderTagsReceived { get; set; } = new NamedChannel<SyncPoint>(g.kbz());

        /// <summary>
        /// None of the service properties has an initializer, so each one reads null until it is
        /// wired up.
        /// </summary>
        public ISubmitter Submitter { get; set; }
        public IQuotaState QuotaState { get; set; }
        public IQuotaSet QuotaSet { get; set; }
        public ISession Session { get; set; }
        public IStatusPollerSet StatusPollerSet { get; set; }
        public IWebServicesClient WebServicesClient { get; set; }
        public ISyncPointSet SyncPointSet { get; set; }
        public IStorageEndpointSet StorageEndpointSet { get; set; }
        public IStorageTokenProvider StorageTokenProvider { get; set; }
        public IStorageEndpointWebServicesClient StorageEndpointWebServicesClient { get; set; }
        public IGlobalOrchestrationWebServicesClient GlobalOrchestrationWebServicesClient { get; set; }
        public ISyncPointStrategy SyncPointStrategy { get; set; }
        public IShareStrategy ShareStrategy { get; set; }
        public ICompanyUsersAndGroups CompanyUsersAndGroups { get; set; }
        public IRegionalOrchestrationLayerSet RegionalOrchestrationLayerSet { get; set; }
        public ISessionThrottler SessionThrottler { get; set; }
        public IStorageEndpointWebServicesRequestAdapterFactory StorageEndpointWebServicesRequestAdapterFactory { get; set; }
        public IUsersService UsersService { get; set; }
        public IFileLockStrategy FileLockStrategy { get; set; }
        public IFileLockExpirationHandler FileLockExpirationHandler { get; set; }
        public IFolderMigrator FolderMigrator { get; set; }
        public IExtendedMetadataService ExtendedMetadataService { get; set; }

        /// <summary>
        /// Lazy iterator: every enumeration reads the properties as they are at that moment, so
        /// services set later appear and unset ones come out as null. It yields the 22 service
        /// properties and none of the channels. Its order does not match declaration order, because
        /// StorageEndpointWebServicesClient comes before StorageTokenProvider.
        /// </summary>
        public System.Collections.IEnumerable Objects {
            get {
                yield return Submitter;
                yield return QuotaState;
                yield return QuotaSet;
                yield return Session;
                yield return StatusPollerSet;
                yield return WebServicesClient;
                yield return SyncPointSet;
                yield return StorageEndpointSet;
                yield return StorageEndpointWebServicesClient;
                yield return StorageTokenProvider;
                yield return GlobalOrchestrationWebServicesClient;
                yield return SyncPointStrategy;
                yield return ShareStrategy;
                yield return CompanyUsersAndGroups;
                yield return RegionalOrchestrationLayerSet;
                yield return SessionThrottler;
                yield return StorageEndpointWebServicesRequestAdapterFactory;
                yield return UsersService;
                yield return FileLockStrategy;
                yield return FileLockExpirationHandler;
                yield return FolderMigrator;
                yield return ExtendedMetadataService;
            }
        }
    }
}
