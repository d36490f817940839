/*
 * Wraps one sync point record as a bindable WPF object and keeps its derived display and state
 * properties current as sync service events arrive. The constructor resolves the storage endpoint,
 * reads the initial synced and file-system state, and builds tag view models. It then subscribes
 * handlers on the locator's fiber for modification, mapping, exclusion, file-state, tag, quota and
 * application-state events. Most properties are computed from the current OriginalSyncPoint or
 * from service queries each time they are read, so the handlers mainly swap the record or a cached
 * value and raise change notifications for the affected properties. Dispose releases every
 * subscription and then raises the Disposed event once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Retlang.Core;
using Dordalor.Client.Cache;
using Dordalor.Client.Exclude;
using Dordalor.Client.IO;
using Dordalor.Client.OS;
using Dordalor.Client.Rest;
using Dordalor.Client.RestExtensions;
using Dordalor.Client.Service;
using Dordalor.Client.Shell;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.Helpers;
using Dordalor.Client.UI.WPF.Model;
using Dordalor.Client.UI.WPF.ViewModel.Common;
using Dordalor.Client.UI.WPF.Resources;
using StorageEndpoint = Dordalor.Client.Sync.StorageEndpoint;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;
using FileSystemItemState = Dordalor.Client.OS.FileSystemItemState;

namespace Dordalor.Client.UI.WPF.ViewModel.Common
{
    /// <summary>
    /// Each event handler below runs on the locator's fiber, which is given at subscription time,
    /// and shares the cached fields with the property getters.
    /// </summary>
    public class SyncPointViewModel : BindableObject, IDisposable
    {
        protected readonly UILocator uiLocator;

        /// <summary>
        /// Interval passed to SubscribeToLast for application-state changes, so
        /// OnApplicationStateChanged is driven by the latest state per interval rather than by
        /// every message.
        /// </summary>
        private readonly TimeSpan APP_STATE_REFRESH_INTERVAL = TimeSpan.FromSeconds(5);

        /// <summary>
        /// The constructor derives the starting value from mapping, path and status, and
        /// OnApplicationStateChanged then flips it according to active transfers.
        /// </summary>
        public bool Synced { get; private set; } = true;

        /// <summary>
        /// Cached status of the sync point's path, compared against new values so that IsInCloud is
        /// notified only when the status actually differs.
        /// </summary>
        private FileSystemItemState fileSystemItemState;

        private bool enabled = true;
        private bool disposed;
        /// <summary>
        /// Shared by the SyncpointSize getter and UpdateSyncpointSize; null means the size is
        /// unknown and is shown as the unknown-size message.
        /// </summary>
        private double? syncpointSize;

        public ObservableCollection<TagViewModel> Tags { get; set; }

        /// <summary>
        /// Written only inside the SyncPointType getter, which overwrites it on every read.
        /// </summary>
        private string syncPointType;

        /// <summary>
        /// Holds every subscription token created in the constructor so that Dispose can cancel
        /// them all together.
        /// </summary>
        private readonly DisposableCollection disposableCollection = new DisposableCollection();

        public SyncPointViewModel(UILocator uiLocator, SyncPoint syncPoint)
        {
            this.uiLocator = uiLocator ?? throw new ArgumentNullException(nameof(uiLocator));
            this.OriginalSyncPoint = syncPoint ?? throw new ArgumentNullException(nameof(syncPoint));
            this.Tags = new ObservableCollection<TagViewModel>();
            // FirstOrDefault yields null when no endpoint matches the id; StorageEndpointName then
            // returns an empty string.
            this.StorageEndpoint = this.uiLocator.SyncService.GetStorageEndpoints().FirstOrDefault(ep => ep.Id == syncPoint.StorageEndpointId);
            // Short-circuit evaluation means GetStatus is called only for mapped points with a
            // non-empty path, and the point counts as synced only if the returned status carries
            // flag value 16.
            this.Synced = this.OriginalSyncPoint.State.IsMapped() && !string.IsNullOrEmpty(this.OriginalSyncPoint.Path) && uiLocator.SyncService.GetStatus(this.OriginalSyncPoint.Path, false).HasFlag((FileSystemItemState)16);
            // Initial state is read before any subscription exists, and tags are built from the
            // record itself so the id check in RefreshTagsViewModels passes.
            this.RefreshFileSystemItemState();
            this.RefreshTagsViewModels(this.OriginalSyncPoint);

            // The modified event carries a pair, and only its Modified record is forwarded;
            // OnSyncPointModified drops records with another id, as it does for the mapped and
            // unmapped events.
            this.disposableCollection.Add(this.uiLocator.Events.SyncPointModified.Subscribe(this.uiLocator.Fiber, pair => this.OnSyncPointModified(pair.Modified)));
            this.disposableCollection.Add(this.uiLocator.Events.SyncPointMapped.Subscribe(this.uiLocator.Fiber, this.OnSyncPointModified));
            this.disposableCollection.Add(this.uiLocator.Events.SyncPointUnMapped.Subscribe(this.uiLocator.Fiber, this.OnSyncPointModified));
            this.disposableCollection.Add(this.uiLocator.Events.ApplicationStateChanged.SubscribeToLast(this.uiLocator.Fiber, this.OnApplicationStateChanged, this.APP_STATE_REFRESH_INTERVAL));
            this.disposableCollection.Add(this.uiLocator.Events.ExclusionAdded.Subscribe(this.uiLocator.Fiber, this.OnExclusionAdded));
            this.disposableCollection.Add(this.uiLocator.Events.ExclusionsRemoved.Subscribe(this.uiLocator.Fiber, this.OnExclusionRemoved));
            this.disposableCollection.Add(this.uiLocator.Events.FileSystemItemStateChanged.Subscribe(this.uiLocator.Fiber, this.OnFileSystemItemChanged));
            // Tag updates may be for any sync point; RefreshTagsViewModels ignores those whose id
            // differs from this one.
            this.disposableCollection.Add(this.uiLocator.Events.FolderTagsReceived.Subscribe(this.uiLocator.Fiber, x => this.RefreshTagsViewModels(x)));

            this.disposableCollection.Add(this.uiLocator.Events.IsOverQuota.Subscribe(
                this.uiLocator.Fiber,
                (overQuotaEventArgs) =>
                {
                    // Quota is not cached here, so raising the notification makes bindings re-read
                    // IsOverQuota, which queries the service again.
                    if (
                        this.OriginalSyncPoint.StorageEndpointId ==
                        overQuotaEventArgs.StorageEndpoint.Id)
                    {
                        this.RaisePropertyChanged(nameof(this.IsOverQuota));
                    }
                }));
        }

        /// <summary>
        /// Replaces Tags with a new name-sorted collection instead of editing it in place, so both
        /// Tags and ShowTags, which depends on Tags.Any(), must be notified for bindings to update.
        /// </summary>
        private void RefreshTagsViewModels(SyncPoint syncPoint)
        {
            if (this.OriginalSyncPoint == null)
            {
                return;
            }

            if (syncPoint.Id != this.OriginalSyncPoint.Id)
            {
                return;
            }

            this.Tags = syncPoint.Tags.OrderBy(x => x.Name).Select(t => new TagViewModel(this.uiLocator, t.Name))
                .ToObservableCollection();

            this.RaisePropertyChanged(nameof(this.ShowTags));
            this.RaisePropertyChanged(nameof(this.Tags));
        }

        /// <summary>
        /// A null path skips the service call and yields 0, a status with no flags set, which makes
        /// IsInCloud false.
        /// </summary>
        private void RefreshFileSystemItemState()
        {
            var state = this.OriginalSyncPoint.Path != null
                ? this.uiLocator.SyncService.GetStatus(this.OriginalSyncPoint.Path, false)
                : 0;

            if (this.fileSystemItemState != state)
            {
                this.fileSystemItemState = state;
                RaisePropertyChanged(nameof(IsInCloud));
            }
        }

        /// <summary>
        /// Events arrive in batches; entries for other sync paths are skipped, and if several
        /// entries match, the last one that differs from the cache wins.
        /// </summary>
        private void OnFileSystemItemChanged(FileSystemItemStateChangedEventArgs[] eventArgs)
        {
            foreach (var fileSystemItemState in eventArgs)
            {
                if (fileSystemItemState.SyncPath != this.OriginalSyncPoint.SyncPath)
                {
                    continue;
                }

                if (fileSystemItemState.FileSystemState != this.fileSystemItemState)
                {
                    if (this.fileSystemItemState != fileSystemItemState.FileSystemState)
                    {
                        this.fileSystemItemState = fileSystemItemState.FileSystemState;
                        RaisePropertyChanged(nameof(IsInCloud));
                    }
                }
            }
        }

        /// <summary>
        /// Virtual, so derived view models can present different identity and display values.
        /// </summary>
        public virtual SyncPointId Id => this.OriginalSyncPoint.Id;
        public virtual SyncPointId? ParentId => this.OriginalSyncPoint.ParentId;

        public event Action<SyncPointViewModel> Disposed;

        public bool ShowTags => this.Tags.Any();

        /// <summary>
        /// Special folder types take the shell display name; other types get null from
        /// GetLocalizedName and fall back to the record's Name. A failed shell lookup returns an
        /// empty string, which is not null, so it is kept.
        /// </summary>
        public virtual string Name => this.GetLocalizedName(this.OriginalSyncPoint.Type) ?? this.OriginalSyncPoint.Name;

        /// <summary>
        /// Maps five special sync point types to their Environment.SpecialFolder; every other type
        /// returns null.
        /// </summary>
        private string GetLocalizedName(Dordalor.Client.Rest.SyncPointType type)
        {
            switch (type)
            {
                case Dordalor.Client.Rest.SyncPointType.MyDocuments:
                    return GetDisplayName(Environment.SpecialFolder.Personal);
                case Dordalor.Client.Rest.SyncPointType.MyMusic:
                    return GetDisplayName(Environment.SpecialFolder.MyMusic);
                case Dordalor.Client.Rest.SyncPointType.MyPictures:
                    return GetDisplayName(Environment.SpecialFolder.MyPictures);
                case Dordalor.Client.Rest.SyncPointType.Desktop:
                    return GetDisplayName(Environment.SpecialFolder.Desktop);
                case Dordalor.Client.Rest.SyncPointType.Favorites:
                    return GetDisplayName(Environment.SpecialFolder.Favorites);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Renaming requires both a non-special type and ownership by the current user.
        /// </summary>
        public virtual bool IsRenameEnabled => !this.OriginalSyncPoint.Type.IsSpecialSyncPointType()
                                                   && this.SyncPointOwner;

        public StorageEndpoint StorageEndpoint { get; private set; }

        public string StorageEndpointName
        {
            get
            {
                if (StorageEndpoint == null)
                {
                    return string.Empty;
                }

                return this.StorageEndpoint.Name;
            }
        }

        /// <summary>
        /// Owners check their owned endpoint quotas, while non-owners check shared quotas that must
        /// also match the point's owner id. AvailableBytes of exactly 0 already counts as over
        /// quota.
        /// </summary>
        public bool IsOverQuota
        {
            get
            {
                if (this.SyncPointOwner)
                {
                    return
                        this.uiLocator.SyncService.GetOwnedStorageEndpointsQuota().FirstOrDefault(
                            q =>
                                q.StorageEndpointId == this.OriginalSyncPoint.StorageEndpointId &&
                                q.AvailableBytes <= 0) != null;
                }

                return
                    this.uiLocator.SyncService.GetSharedStorageEndpointsQuota().FirstOrDefault(
                        q =>
                            (q.StorageEndpointId == this.OriginalSyncPoint.StorageEndpointId)
                            && q.AvailableBytes <= 0
                            && q.UserId == this.OriginalSyncPoint.OwnerId) != null;
            }
        }

        /// <summary>
        /// String concatenation treats null as empty, so missing names yield a lone space rather
        /// than throwing.
        /// </summary>
        public string Owner => this.OriginalSyncPoint.OwnerFirstName + " " + this.OriginalSyncPoint.OwnerLastName;
        public string OwnerCompanyName => this.OriginalSyncPoint.OwnerCompanyName;

        public virtual string DisplayName => this.OriginalSyncPoint.DisplayName;

        /// <summary>
        /// Order matters: the drive type wins first, then any point that is neither mapped nor
        /// implicitly mapped is remote, and everything else is local.
        /// </summary>
        public string TypeName
        {
            get
            {
                if (this.OriginalSyncPoint.Type == Dordalor.Client.Rest.SyncPointType.DordalorDrive)
                {
                    return Resources.Messages.ManageFolders_FolderType_SyncDrive;
                }

                if (this.OriginalSyncPoint.State.IsMappedOrImplicitlyMapped() == false)
                {
                    return Resources.Messages.ManageFolders_FolderType_Remote;
                }

                return Resources.Messages.ManageFolders_FolderType_Local;
            }
        }

        /// <summary>
        /// Mapping is blocked only when the point's mapping type is Local and the UI settings
        /// disable local mapping; other mapping types are always allowed.
        /// </summary>
        public bool SyncPointMappingAllowedInConfiguration
            => this.OriginalSyncPoint.Capabilities.MappingType != SyncpointMappingType.Local ||
               !this.uiLocator.UISettings.DisableLocalSyncPointMapping;

        public bool Mapped => this.OriginalSyncPoint.State.IsMapped();

        /// <summary>
        /// True only for drive-mapped folders whose state carries the InCloud flag.
        /// </summary>
        public bool IsInCloud =>
            this.OriginalSyncPoint.State.IsDrive() &&
            this.fileSystemItemState.Has(FileSystemItemState.InCloud);

        public bool ImplicitlyMapped => this.OriginalSyncPoint.State.IsMappedImplicitly();

        public bool MappedLocally => this.OriginalSyncPoint.State.IsLocal();

        public bool MappedInDrive => this.OriginalSyncPoint.State.IsDrive();

        public bool MappedOrImplicitlyMapped => this.OriginalSyncPoint.State.IsMapped() ||
                                                this.OriginalSyncPoint.State.IsMappedImplicitly();

        public bool MappedOrImplicitlyMappedAndNotExcluded => this.MappedOrImplicitlyMapped && !this.IsExcluded;

        /// <summary>
        /// Queried on each read and not cached; the exclusion handlers raise this notification so
        /// bindings refresh.
        /// </summary>
        public bool IsExcluded => this.uiLocator.SyncService.IsExcluded(this.OriginalSyncPoint.Path, true);

        public virtual bool Shared => this.OriginalSyncPoint.Shared;

        public bool RequiresStorageAuthentication => this.OriginalSyncPoint.RequiresStorageAuthentication ||
                                                     this.OriginalSyncPoint.RequiresCertificate;

        /// <summary>
        /// Each requirement is met either by not being required or by being provided. Example: a
        /// point that requires a certificate but not storage authentication, with a certificate
        /// provided, is authenticated.
        /// </summary>
        public bool IsAuthenticated => (!this.OriginalSyncPoint.RequiresStorageAuthentication
                                        || this.OriginalSyncPoint.IsAuthenticated) &&
                                       (!this.OriginalSyncPoint.RequiresCertificate
                                        || this.OriginalSyncPoint.IsCertificateProvided);

        public virtual bool ReadOnly => !this.OriginalSyncPoint.CanWrite;

        public virtual string Path => this.OriginalSyncPoint.Path;

        public bool SyncPointOwner => this.OriginalSyncPoint.IsCurrentUserOwner;

        /// <summary>
        /// Whenever the record has a size, it is rounded again with its unit and cached. When the
        /// record has none, any cached value is shown with the Byte unit, and a null cache gives
        /// the unknown-size message.
        /// </summary>
        public string SyncpointSize
        {
            get
            {
                // Stays Byte only when the record has no size, which is the case where the cached
                // value is formatted.
                SizeUtil.SizeUnit outputSizeUnit = SizeUtil.SizeUnit.Byte;

                if (this.OriginalSyncPoint.SyncPointSize.HasValue)
                {
                    this.syncpointSize = SizeUtil.RoundOffUntilMBEnum(this.OriginalSyncPoint.SyncPointSize.Value,
                        out outputSizeUnit);
                }

                if (!this.syncpointSize.HasValue)
                {
                    return Messages.Unknown_SyncpointSize;
                }
                return String.Format("{0} {1}", this.syncpointSize, SizeUtil.SizeUnitToString(outputSizeUnit));
            }
        }

        /// <summary>
        /// Raw byte count for sorting or arithmetic; an unknown size reads as 0, the same as an
        /// empty folder.
        /// </summary>
        public Int64 ActualSyncpointSize
        {
            get
            {
                if (this.OriginalSyncPoint.SyncPointSize.HasValue)
                {
                    return this.OriginalSyncPoint.SyncPointSize.Value;
                }
                return 0;
            }
        }

        public bool Enabled
        {
            get { return this.enabled; }
            set
            {
                // IsChangeLocationAllowed includes Enabled, so the callback passed to SetValue
                // re-raises it.
                this.SetValue(ref this.enabled, value, () => this.RaisePropertyChanged(nameof(this.IsChangeLocationAllowed)));
            }
        }

        /// <summary>
        /// Owners get a root or subfolder icon depending on whether a parent exists, each in a
        /// shared or unshared variant. Non-owners get one of two external icons chosen only by
        /// ReadOnly.
        /// </summary>
        public SyncPointIcon SyncPointIcon
        {
            get
            {
                if (this.SyncPointOwner)
                {
                    if (!this.ParentId.HasValue)
                    {
                        return this.Shared ? SyncPointIcon.InternalSyncpointShared : SyncPointIcon.InternalSyncpoint;
                    }

                    return this.Shared ? SyncPointIcon.InternalSubfolderShared : SyncPointIcon.InternalSubfolder;
                }


                return this.ReadOnly
                    ? SyncPointIcon.ExternalSubfolderSharedRead
                    : SyncPointIcon.ExternalSubfolderSharedReadWrite;

            }
        }

        /// <summary>
        /// Every owner icon maps to the owner label, through either the InternalSubfolder case or
        /// the default. Non-owners get the reader or editor label according to their icon.
        /// </summary>
        public string SyncPointType
        {
            get
            {

                switch (this.SyncPointIcon)
                {
                    case SyncPointIcon.ExternalSubfolderSharedRead:
                        this.syncPointType = Messages.ManageFolders_ReaderFolderType;
                        break;
                    case SyncPointIcon.InternalSubfolder:
                        this.syncPointType = Messages.ManageFolders_OwnerFolderType;
                        break;
                    case SyncPointIcon.ExternalSubfolderSharedReadWrite:
                        this.syncPointType = Messages.ManageFolders_EditorFolderType;
                        break;
                    default:
                        this.syncPointType = Messages.ManageFolders_OwnerFolderType;
                        break;
                }

                return this.syncPointType;

            }
        }

        /// <summary>
        /// All four conditions must hold: a non-special type, a mapping type that supports local,
        /// Enabled set, and the user setting that permits changing the map location.
        /// </summary>
        public bool IsChangeLocationAllowed => !this.OriginalSyncPoint.Type.IsSpecialSyncPointType()
                                               && this.OriginalSyncPoint.Capabilities.MappingType.SupportsLocal()
                                               && this.Enabled
                                               && this.uiLocator.UISettings.IsUserAllowedToChangeMapLocation;

        /// <summary>
        /// Only a True answer counts as shareable. The reason
        /// returned through the out parameter is discarded.
        /// </summary>
        public virtual bool CanShare => this.uiLocator.SyncService.CanShare(this.OriginalSyncPoint.Id, out _)
            .IsAny(CanShareSyncPathStatus.True);

        /// <summary>
        /// Replaced as a whole by OnSyncPointModified; the computed properties read it on demand,
        /// so swapping it changes their values right away.
        /// </summary>
        public SyncPoint OriginalSyncPoint { get; private set; }

        /// <summary>
        /// Order matters. Before-listeners see this object still holding the old record. The record
        /// is then swapped and the file state refreshed, and each field pair is compared so only
        /// changed properties are notified. After-listeners run last.
        /// </summary>
        internal virtual void OnSyncPointModified(SyncPoint syncPoint)
        {
            if (this.OriginalSyncPoint.Id != syncPoint.Id)
            {
                return;
            }

            // Listeners can compare this object's current old values with the new record carried
            // in the event args.
            this.BeforeSyncPointModified?.Invoke(this, new SyncPointModelEventArgs(syncPoint));

            var oldValue = this.OriginalSyncPoint;
            this.OriginalSyncPoint = syncPoint;

            // Runs after the swap so the status is read for the new path.
            this.RefreshFileSystemItemState();

            if (oldValue.Name != syncPoint.Name)
            {
                RaisePropertyChanged("Name");
            }
            if (oldValue.DisplayName != syncPoint.DisplayName)
            {
                RaisePropertyChanged("DisplayName");
            }

            // A mapping change also alters the combined mapped properties, so those are raised
            // together.
            if (oldValue.State.IsMapped() != syncPoint.State.IsMapped())
            {
                this.RaisePropertyChanged(nameof(this.Mapped));
                this.RaisePropertyChanged(nameof(this.MappedOrImplicitlyMapped));
                this.RaisePropertyChanged(nameof(this.MappedOrImplicitlyMappedAndNotExcluded));
            }

            if (oldValue.State.IsMappedImplicitly() != syncPoint.State.IsMappedImplicitly())
            {
                this.RaisePropertyChanged(nameof(this.ImplicitlyMapped));
                this.RaisePropertyChanged(nameof(this.MappedOrImplicitlyMapped));
                this.RaisePropertyChanged(nameof(this.MappedOrImplicitlyMappedAndNotExcluded));
            }

            // Both sharing and permission feed SyncPointIcon, so each of them re-raises the icon.
            if (oldValue.Shared != syncPoint.Shared)
            {
                this.RaisePropertyChanged(nameof(this.Shared));
                this.RaisePropertyChanged(nameof(this.SyncPointIcon));
            }

            if (oldValue.IsAuthenticated != syncPoint.IsAuthenticated ||
                oldValue.IsCertificateProvided != syncPoint.IsCertificateProvided)
            {
                this.RaisePropertyChanged(nameof(this.IsAuthenticated));
            }
            
            if (oldValue.RequiresStorageAuthentication != syncPoint.RequiresStorageAuthentication ||
                oldValue.RequiresCertificate != syncPoint.RequiresCertificate)
            {
                this.RaisePropertyChanged(nameof(this.RequiresStorageAuthentication));
            }

            if (oldValue.Permission != syncPoint.Permission)
            {
                this.RaisePropertyChanged(nameof(this.ReadOnly));
                this.RaisePropertyChanged(nameof(this.SyncPointIcon));
            }

            if (oldValue.Path != syncPoint.Path)
            {
                this.RaisePropertyChanged(nameof(this.Path));
            }

            // SequenceEqual is order-sensitive and uses element equality, so the same tags in a
            // different order also rebuild the tag view models.
            if (!oldValue.Tags.SequenceEqual(syncPoint.Tags))
            {
                this.RefreshTagsViewModels(this.OriginalSyncPoint);
            }

            // Raised on every update because TypeName depends on Type and State, which are not
            // compared above.
            this.RaisePropertyChanged(nameof(this.TypeName));
            // Receives both the old and the new record and raises the size notifications only when
            // their sizes differ.
            this.UpdateSyncpointSize(oldValue, syncPoint);

            this.AfterSyncPointModified?.Invoke(this, new SyncPointModelEventArgs(syncPoint));
        }

        /// <summary>
        /// Only directory exclusions matter. The point is affected when its sync path equals the
        /// excluded path or lies within it, and a point without a sync path is skipped.
        /// </summary>
        private void OnExclusionAdded(Exclusion exclusion)
        {
            if (exclusion is DirectoryExclusion internalDirectoryExclusion)
            {
               if (null == this.OriginalSyncPoint.SyncPath)
               {
                  return;
               }
               if (this.OriginalSyncPoint.SyncPath.IsContainedWithin(internalDirectoryExclusion.SyncPath) || this.OriginalSyncPoint.SyncPath == internalDirectoryExclusion.SyncPath)
               {
                  this.RefreshFileSystemItemState();
                  this.RaisePropertyChanged(nameof(this.IsExcluded));
                  this.RaisePropertyChanged(nameof(this.MappedOrImplicitlyMappedAndNotExcluded));
               }
            }
        }

        /// <summary>
        /// Applies the same match as OnExclusionAdded to each removed directory exclusion; several
        /// matching exclusions raise the notifications several times.
        /// </summary>
        private void OnExclusionRemoved(IEnumerable<Exclusion> exclusions)
        {
            foreach (var exclusion in exclusions.OfType<DirectoryExclusion>())
            {
               if (null == this.OriginalSyncPoint.SyncPath)
               {
                  continue;
               }
               if (this.OriginalSyncPoint.SyncPath.IsContainedWithin(exclusion.SyncPath) || this.OriginalSyncPoint.SyncPath == exclusion.SyncPath)
               {
                  this.RefreshFileSystemItemState();
                  this.RaisePropertyChanged(nameof(this.IsExcluded));
                  this.RaisePropertyChanged(nameof(this.MappedOrImplicitlyMappedAndNotExcluded));
               }
            }
        }

        /// <summary>
        /// The SyncpointSize getter re-derives its text from the current record whenever that
        /// record has a size, so the field set here matters only when the new record has none.
        /// </summary>
        private void UpdateSyncpointSize(SyncPoint originalSyncPoint, SyncPoint syncPoint)
        {
            if (originalSyncPoint.SyncPointSize != syncPoint.SyncPointSize)
            {
                this.syncpointSize = originalSyncPoint.SyncPointSize != null
                    ? (double?) originalSyncPoint.SyncPointSize.Value
                    : null;
                this.RaisePropertyChanged(nameof(this.SyncpointSize));
                RaisePropertyChanged(nameof(ActualSyncpointSize));
            }
        }

        /// <summary>
        /// Marks the point unsynced if any current download or upload belongs to it. A null
        /// transfer list is treated as empty, and uploads are not scanned once a download has
        /// matched.
        /// </summary>
        private void OnApplicationStateChanged(object obj)
        {
            var synced = true;
            var transferInformation = this.uiLocator.SyncService.GetTransferInformation();
            if (transferInformation.CurrentDownloads != null &&
                transferInformation.CurrentDownloads.Any(dl => dl.SyncPointId == this.OriginalSyncPoint.Id))
            {
                synced = false;
            }
            if (synced && transferInformation.CurrentUploads != null &&
                transferInformation.CurrentUploads.Any(ul => ul.SyncPointId == this.OriginalSyncPoint.Id))
            {
                synced = false;
            }

            if (synced != this.Synced)
            {
                this.Synced = synced;
                this.RaisePropertyChanged(nameof(Synced));
            }
        }

        /// <summary>
        /// Standard dispose pattern; finalization is suppressed after the managed cleanup.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The guard makes repeated calls do nothing. Subscriptions are released before Disposed
        /// fires, so no further events reach this object once listeners learn of its disposal.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this.disposed)
            {
                return;
            }
            this.disposableCollection.Dispose();
            this.Disposed?.Invoke(this);
            this.disposed = true;
        }

        public event EventHandler<SyncPointModelEventArgs> BeforeSyncPointModified;
        public event EventHandler<SyncPointModelEventArgs> AfterSyncPointModified;

        /// <summary>
        /// Asks the shell for the folder's display name with SHGFI_DISPLAYNAME, passing the
        /// structure size the call needs. A non-zero return means success and the name is read from
        /// the structure; otherwise the result is an empty string.
        /// </summary>
        private static string GetDisplayName(Environment.SpecialFolder specialFolder)
        {
            var shinfo = new ShellIconUtility.ShFileInfo();

            if (IntPtr.Zero !=
                ShellIconUtility.SHGetFileInfo(Environment.GetFolderPath(specialFolder), ShellIconUtility.FILE_ATTRIBUTE_NORMAL, ref shinfo,
                    (uint) Marshal.SizeOf(shinfo)
                    , ShellIconUtility.SHGFI_DISPLAYNAME))
            {
                return shinfo.szDisplayName;
            }
            return string.Empty;
        }

        /// <summary>
        /// Reads the disk on every access; Directory.GetDirectories throws if the path does not
        /// exist.
        /// </summary>
        public bool HasSubFolders => !string.IsNullOrEmpty(this.Path) && System.IO.Directory.GetDirectories(this.Path).Length != 0;

        public bool IsMappedChildSyncPoint
        {
            // A child of a mapped parent: not mapped itself but covered implicitly through its
            // ancestor.
            get { return !this.Mapped && this.ImplicitlyMapped; }
        }

        /// <summary>
        /// Gets the folder path in manage folder page
        /// </summary>
        public string VirtualFolderPath => this.ParentId.HasValue && !this.Mapped
            ? $"{this.RootFolderName}{this.OriginalSyncPoint.VirtualPath.TrimEnd('\\')}"
            : null;

        /// <summary>
        /// Gets the physical path if the folder is under mapped parent, else gets the virtual path.
        /// </summary>
        public string FolderPathTooltip => this.ImplicitlyMapped
            ? this.Path.TrimEnd(System.IO.Path.DirectorySeparatorChar)
            : this.VirtualFolderPath;

        /// <summary>
        /// Gets the root folder name
        /// </summary>
        public string RootFolderName
        {
            get
            {
                // Walks parent ids upward through service lookups to the topmost point. Example: C
                // has parent B, and B has parent A with no parent, so the result is A's display
                // name; a point without a parent gets null.
                var rootSyncpoint = this.OriginalSyncPoint;
                var parentId = this.OriginalSyncPoint.ParentId;
                while (parentId != null)
                {
                    rootSyncpoint = this.uiLocator.SyncService.GetSyncPoint(parentId.Value);
                    parentId = rootSyncpoint.ParentId;
                }

                return this.OriginalSyncPoint.ParentId != null ? rootSyncpoint.DisplayName : null;
            }
        }

        /// <summary>
        /// Implicitly mapped points can never be toggled, mapped points can always be unmapped, and
        /// unmapped points can be mapped only if the configuration allows it.
        /// </summary>
        public bool CanMapOrUnmap => this.ImplicitlyMapped ? false : this.Mapped || this.SyncPointMappingAllowedInConfiguration;
        
        /// <summary>
        /// Set through SetValue for change notification; nothing else in this class reads it.
        /// </summary>
        private bool isLookingForCertificate;
        public bool IsLookingForCertificate
        {
            get => this.isLookingForCertificate;
            set => this.SetValue(ref this.isLookingForCertificate, value);
        }
    }
}
