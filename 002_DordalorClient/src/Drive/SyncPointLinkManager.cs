/*
 * Keeps the set of links shown at the drive root, one per sync point whose state and the current
 * visibility flags allow it, as shortcut bytes for mapped folders and URL-file content for
 * unmapped ones. Sync point events arrive on a fiber and call AddOrUpdateLink or RemoveLink, while
 * policy or settings changes rebuild everything through RecreateSyncPointLinks. Each link is held
 * in three dictionaries, keyed by link path, by the target's mapped path and by sync point id, and
 * every add or remove updates all three while holding the sync lock. Change events are published
 * after the lock is released, and batch operations suppress per-link events and publish one
 * SyncPointLinksChanged at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dordalor.Client.Cache;
using Dordalor.Client.OS;
using Dordalor.Client.Rest;
using Dordalor.Client.Shell;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// Initialize must be called before any other member, because almost every method reads
    /// serviceLocator.
    /// </summary>
    public class SyncPointLinkManager : ISyncPointLinkManager, IInitializable
    {
        #region fields

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof (SyncPointLinkManager));

        /// <summary>
        /// Windows shortcut files (used for mapped folders) are stored with a .lnk extension
        /// </summary>
        public const string SHORTCUT_EXTENSION = ".lnk";

        /// <summary>
        /// Mac and Windows URL files (used for unmapped folders) are stored with a .url extension
        /// </summary>
        public const string URL_FILE_EXTENSION = ".url";

        /// <summary>
        /// Used whenever the registry value for showing links to subfolder shares is not set.
        /// </summary>
        private const bool DEFAULT_SHOW_LINKS_TO_SUBFOLDER_SHARES = true;

        /// <summary>
        /// Keyed by the path of the link itself in the drive; GetLinks and the
        /// extension-insensitive lookups read this map.
        /// </summary>
        private readonly Dictionary<SyncPath, SyncPointLink> linkPathToLinkMap;
        /// <summary>
        /// Keyed by the target sync point's mapped path; only links whose sync point has a SyncPath
        /// get an entry here.
        /// </summary>
        private readonly Dictionary<SyncPath, SyncPointLink> syncPathToLinkMap;
        /// <summary>
        /// Keyed by sync point id; removals find the existing link through this map.
        /// </summary>
        private readonly Dictionary<SyncPointId, SyncPointLink> syncPointIdToLinkMap;
        /// <summary>
        /// Cached drive root, filled lazily by DriveSyncPath.
        /// </summary>
        private SyncPath driveSyncPath;

        #endregion

        #region properties

        protected ServiceLocator serviceLocator;
        protected Retlang.Fibers.IFiber fiber;

        /// <summary>
        /// Returns true if unmapped folders links should be displayed
        /// </summary>
        public bool ShowUnMappedSyncPointsLinks { get; private set; }

        /// <summary>
        /// Gets the SyncPath for the drive (e.g. T:\)
        /// </summary>
        protected SyncPath DriveSyncPath
        {
            // A null drive path is not cached, so the handler is asked again on the next access
            // until it returns a value.
            get { return driveSyncPath ?? (driveSyncPath = this.serviceLocator.Drive.DriveHandler.SyncPath); }
        }

        #endregion

        public SyncPointLinkManager()
        {
            linkPathToLinkMap = new Dictionary<SyncPath, SyncPointLink>();
            syncPathToLinkMap = new Dictionary<SyncPath, SyncPointLink>();
            syncPointIdToLinkMap = new Dictionary<SyncPointId, SyncPointLink>();
        }

        #region public members

        /// <summary>
        /// Initializes the SyncPointLinkManager
        /// </summary>
        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            // All event handlers below run on this fiber, so they are serialized with each other;
            // the public lookups still take the sync lock because they can be called from other
            // threads.
            fiber = serviceLocator.Threading.CreateNewFiber(this);

            // Sets both visibility flags before any link is built, so the first rebuild already
            // uses the current settings and policy.
            UpdateLinksVisibilityFromPolicyAndSettings();

            serviceLocator.Events.CompanyPolicyUpdated.Subscribe(fiber, _ => RefreshLinksIfRequired());
            serviceLocator.Drive.LinksVisibilitySettingsChanged.Subscribe(fiber, _ => RefreshLinksIfRequired());

            serviceLocator.Sync.SyncPointAdded.Subscribe(fiber, syncPoint => AddOrUpdateLink(syncPoint));
            serviceLocator.Sync.SyncPointMapped.Subscribe(fiber, syncPoint => AddOrUpdateLink(syncPoint));
            serviceLocator.Sync.SyncPointImplicitlyMapped.Subscribe(fiber, syncPoint => AddOrUpdateLink(syncPoint));
            // A modification can change name, path or state, so the old link is dropped by the
            // original sync point and a new one built from the modified one.
            serviceLocator.Sync.SyncPointModified.Subscribe(fiber, msg =>
            {
                RemoveLink(msg.Original);
                AddOrUpdateLink(msg.Modified);
            });
            // An unmapped sync point may still get a link (a URL file) when unmapped links are
            // shown, so this updates rather than removes.
            serviceLocator.Sync.SyncPointUnMapped.Subscribe(fiber,
                msg => AddOrUpdateLink(msg.UpdatedSyncPoint));
            serviceLocator.Sync.SyncPointImplicitlyUnmapped.Subscribe(fiber,
                syncPoint => AddOrUpdateLink(syncPoint));

            serviceLocator.Sync.SyncPointDeleted.Subscribe(fiber, msg => RemoveLink(msg.OriginalSyncPoint));

            // When the state of a mapped folder changes, the same state is republished for the
            // link that points to it, so the link in the drive reflects its target.
            serviceLocator.OS.FileSystemItemStateChanged.Subscribe(fiber, args =>
            {
                if (syncPathToLinkMap.TryGetValue(args.SyncPath, out SyncPointLink link))
                {
                    serviceLocator.OS.FileSystemItemStateChanged.Publish(
                        new FileSystemItemStateChangedEventArgs(link.SyncPath, args.FileSystemState));
                }
            });

            // The initial build waits until the sync data cache has started, since
            // AddLinksFromSyncPointSet reads the whole sync point set.
            serviceLocator.Cache.SyncDataCacheStarted.SubscribeOnce(fiber,
                _ => RecreateSyncPointLinks());
        }

        /// <summary>
        /// Clears and rebuilds all links under one lock so readers never see a half-built set;
        /// links are added without per-link events and one SyncPointLinksChanged is published if
        /// anything was removed or added.
        /// </summary>
        private void RecreateSyncPointLinks()
        {
            var wasChanged = false;
            lock (sync)
            {
                wasChanged |= RemoveAllLinks();
                wasChanged |= AddLinksFromSyncPointSet();
            }

            if (wasChanged)
            {
                serviceLocator.Drive.SyncPointLinksChanged.Publish(null);
            }
        }

        /// <summary>
        /// Rebuilds only when a visibility flag actually changed, avoiding a full rebuild on every
        /// policy or settings event.
        /// </summary>
        private void RefreshLinksIfRequired()
        {
            if (UpdateLinksVisibilityFromPolicyAndSettings())
            {
                RecreateSyncPointLinks();
            }
        }

        /// <summary>
        /// Returns true if either flag changed. For showing unmapped links, the registry setting
        /// wins; if it is unset the company policy decides (true only for ShowAll); if neither is
        /// available the current value is kept.
        /// </summary>
        internal bool UpdateLinksVisibilityFromPolicyAndSettings()
        {
            var isChanged = false;

            // ShowLinksToSubFolderShares
            var newShowLinksToSubFolderShares = serviceLocator.Settings.RegistrySettings.ShowLinksToSubFolderSharesInDrive
                ?? DEFAULT_SHOW_LINKS_TO_SUBFOLDER_SHARES;
            if (newShowLinksToSubFolderShares != showLinksToSubFolderShares)
            {
                showLinksToSubFolderShares = newShowLinksToSubFolderShares;
                isChanged = true;
            }

            // ShowUnMappedSyncPointsLinks
            var newShowUnmappedSyncPoints = ShowUnMappedSyncPointsLinks;
            var showAllFoldersFromSettings = serviceLocator.Settings.RegistrySettings.ShowAllFoldersInDrive;
            if (showAllFoldersFromSettings != null)
            {
                newShowUnmappedSyncPoints = showAllFoldersFromSettings.Value;
            }
            else if (serviceLocator.Sync.Session.TryGetCompanyPolicy(out Policy policy))
            {
                newShowUnmappedSyncPoints = policy.DesktopFolderVisibilityPolicy == DesktopFolderVisibilityPolicy.ShowAll;
            }

            if (ShowUnMappedSyncPointsLinks != newShowUnmappedSyncPoints)
            {
                ShowUnMappedSyncPointsLinks = newShowUnmappedSyncPoints;
                isChanged = true;
            }

            return isChanged;
        }

        protected enum SyncPointLinkType
        {
            Unknown,
            UnmappedRoot,
            UnmappedChild,
            MappedLocal,
            MappedLocalChild,
            MappedInDriveChild
        }

        /// <summary>
        /// Decides whether and how a sync point gets a link; Unknown means no link. For example, an
        /// unmapped sync point with a ParentId gives UnmappedChild only when both flags are true.
        /// MappedInDrive and any other state fall to the default and give Unknown.
        /// </summary>
        protected SyncPointLinkType GetLinkType(SyncPoint syncPoint)
        {
            switch (syncPoint.State)
            {
                case SyncPointState.Unmapped:
                    if (!ShowUnMappedSyncPointsLinks)
                    {
                        return SyncPointLinkType.Unknown;
                    }

                    if (syncPoint.ParentId != null)
                    {
                        if (!showLinksToSubFolderShares)
                        {
                            return SyncPointLinkType.Unknown;
                        }
                        return SyncPointLinkType.UnmappedChild;
                    }
                    return SyncPointLinkType.UnmappedRoot;

                case SyncPointState.MappedLocally:
                    return SyncPointLinkType.MappedLocal;

                case SyncPointState.ImplicitlyMappedLocally:
                    if (!showLinksToSubFolderShares)
                    {
                        return SyncPointLinkType.Unknown;
                    }
                    return SyncPointLinkType.MappedLocalChild;

                case SyncPointState.ImplicitlyMappedInDrive:
                    if (!showLinksToSubFolderShares)
                    {
                        return SyncPointLinkType.Unknown;
                    }
                    return SyncPointLinkType.MappedInDriveChild;

                default:
                    return SyncPointLinkType.Unknown;
            }
        }

        /// <summary>
        /// A name is unique when neither the bare name nor name plus extension is a mapped path at
        /// the drive root, and no existing link uses the name with no extension, .lnk or .url.
        /// </summary>
        private bool IsLinkNameUnique(string linkName, string extension)
        {
            if (!IsLinkNameUnique(linkName))
            {
                return false;
            }

            if (!string.IsNullOrEmpty(extension)
                && !IsLinkNameUnique(linkName + extension))
            {
                return false;
            }

            return !ContainsLinkByLinkPathIgnoreExtension(DriveSyncPath.Append(linkName));
        }

        /// <summary>
        /// Checks only against sync points mapped into the drive, not against existing links.
        /// </summary>
        private bool IsLinkNameUnique(string fullName)
        {
            var path = serviceLocator.Drive.DriveHandler.SyncPath.Append(fullName);
            return serviceLocator.Sync.SyncPointSet.GetSyncPointFromMappedPath(path) == null;
        }

        /// <summary>
        /// Returns null while the drive path is unknown. On a clash the sync point id is appended
        /// once without checking again: a sync point named Reports with id 42 that clashes becomes
        /// Reports_42.url when unmapped.
        /// </summary>
        protected internal virtual SyncPath ConstructLinkPath(SyncPoint syncPoint)
        {
            log.Debug($"Constructing syncpoint path: '{syncPoint}'");
            if (DriveSyncPath == null)
            {
                return null;
            }

            var linkName = ConstructLinkName(syncPoint);
            var extension = GetLinkExtension(syncPoint);

            if (!IsLinkNameUnique(linkName, extension))
            {
                // Apply remote folder id
                linkName = $"{linkName}_{syncPoint.Id.Id}";
            }

            // The link path is made up from the drive' SyncPath + name + extension
            var linkPath = DriveSyncPath.Append(linkName + extension);
            return linkPath;
        }

        /// <summary>
        /// Strips characters not allowed in file names; when the current user is not the owner and
        /// a company policy is present that does not ignore owners, " (OwnerFirstName
        /// OwnerLastName)" is appended.
        /// </summary>
        protected internal virtual string ConstructLinkName(SyncPoint syncPoint)
        {
            var linkName = serviceLocator.Platform.RemoveInvalidFilenameCharacters(syncPoint.Name);

            // Policy
            if (!syncPoint.IsCurrentUserOwner &&
                serviceLocator.Sync.Session.TryGetCompanyPolicy(out Policy policy) &&
                policy.IncludeOwnerInFolderNamePolicy != IncludeOwnerInFolderNamePolicy.Ignored)
            {
                linkName
                    += $" ({syncPoint.OwnerFirstName} {syncPoint.OwnerLastName})";
            }

            return linkName;
        }

        /// <summary>
        /// Takes the lock for the removal but publishes SyncPointLinksChanged after releasing it;
        /// returns whether any map entry was removed.
        /// </summary>
        internal bool RemoveLink(SyncPoint syncPoint, bool notifyLinkChanged = true)
        {
            bool linkRemoved;
            lock (sync)
            {
                linkRemoved = RemoveLinkNoLock(syncPoint, notifyLinkChanged);
            }
            if (notifyLinkChanged & linkRemoved)
            {
                serviceLocator.Drive.SyncPointLinksChanged.Publish(null);
            }

            return linkRemoved;
        }

        /// <summary>
        /// The caller must hold sync. Looks the link up by id and removes it from all three maps,
        /// using the stored link's paths rather than those of the passed sync point, which may have
        /// changed.
        /// </summary>
        private bool RemoveLinkNoLock(SyncPoint syncPoint, bool notify)
        {
            var linkRemoved = false;

            if (syncPointIdToLinkMap.TryGetValue(syncPoint.Id, out SyncPointLink syncPointLink))
            {
                linkRemoved |= linkPathToLinkMap.Remove(syncPointLink.SyncPath);
                linkRemoved |= syncPointLink.SyncPoint.SyncPath != null && syncPathToLinkMap.Remove(syncPointLink.SyncPoint.SyncPath);
                linkRemoved |= syncPointIdToLinkMap.Remove(syncPointLink.SyncPoint.Id);

                if (notify)
                {
                    serviceLocator.Drive.SyncPointLinkRemoved.Publish(syncPointLink);
                }
            }

            return linkRemoved;
        }

        /// <summary>
        /// Reports a change only if there was at least one link before clearing; all three maps
        /// hold the same links, so checking one is enough.
        /// </summary>
        private bool RemoveAllLinks()
        {
            bool wasAnyLinkRemoved;
            lock (sync)
            {
                wasAnyLinkRemoved = linkPathToLinkMap.Any();

                linkPathToLinkMap.Clear();
                syncPathToLinkMap.Clear();
                syncPointIdToLinkMap.Clear();
            }

            return wasAnyLinkRemoved;
        }

        /// <summary>
        /// Always removes the current link first, so a sync point whose type became Unknown simply
        /// loses its link. Returns true if anything was removed or added, and publishes one
        /// SyncPointLinksChanged when notifying.
        /// </summary>
        internal bool AddOrUpdateLink(SyncPoint syncPoint, bool notifyLinkChanged = true)
        {
            // Remove first
            var linkUpdated = RemoveLink(syncPoint, false);

            // A sync point mapped into the drive gets no link of its own, but its folder may now
            // clash with an existing link of the same name, ignoring extension. That link is
            // rebuilt from its stored sync point so its name is worked out again against the new
            // mapped folder.
            if (syncPoint.State == SyncPointState.MappedInDrive)
            {
                // If this is a mapped-in-drive sync point, search for a link that points in the same path and update it accordingly
                lock (sync)
                {
                    if (TryGetLinkByLinkPathIgnoreExtension(syncPoint.SyncPath, out var prevSyncPointLink))
                    {
                        linkUpdated |= RemoveLinkNoLock(prevSyncPointLink.SyncPoint, notifyLinkChanged);
                        linkUpdated |= AddLinkNoLock(prevSyncPointLink.SyncPoint, notifyLinkChanged);
                    }
                }
            }
            else if (GetLinkType(syncPoint) != SyncPointLinkType.Unknown)
            {
                lock (sync)
                {
                    linkUpdated |= AddLinkNoLock(syncPoint, notifyLinkChanged);
                }
            }

            if (notifyLinkChanged && linkUpdated)
            {
                serviceLocator.Drive.SyncPointLinksChanged.Publish(null);
            }

            return linkUpdated;
        }

        /// <summary>
        /// The caller must hold sync. Returns false without changing any map when the target path
        /// is already linked, the link path cannot be built, or the link cannot be created.
        /// </summary>
        private bool AddLinkNoLock(SyncPoint syncPoint, bool notify)
        {
            // If there is a path for the sync point, make sure don't add a new link with an existing path
            if (syncPoint.SyncPath != null && syncPathToLinkMap.TryGetValue(syncPoint.SyncPath, out SyncPointLink existingSyncPointLink))
            {
                log.Warn($"Syncpoint '{syncPoint}' mapped path is already linked to another syncpoint '{existingSyncPointLink.SyncPoint.Id}'.");
                return false;                
            }

            var linkSyncPath = ConstructLinkPath(syncPoint);

            if (linkSyncPath == null)
            {
                log.Warn($"Couldn't construct syncpoint path: '{syncPoint}'");
                return false;
            }

            if (!TryCreateSyncPointLink(syncPoint, linkSyncPath, out SyncPointLink syncPointLink))
            {
                log.Debug($"Path '{linkSyncPath}' not created: '{syncPoint}'");
                return false;
            }

            // All three maps are written together so lookups by link path, target path and id stay
            // consistent.
            linkPathToLinkMap[linkSyncPath] = syncPointLink;
            syncPointIdToLinkMap[syncPoint.Id] = syncPointLink;
            if (syncPoint.SyncPath != null)
            {
                syncPathToLinkMap[syncPoint.SyncPath] = syncPointLink;
            }

            if (notify)
            {
                serviceLocator.Drive.SyncPointLinkAdded.Publish(syncPointLink);
            }

            log.Debug($"Path '{linkSyncPath}' created: '{syncPoint}'");
            return true;
        }

        /// <summary>
        /// Ordered by ascending id so the same sync points claim the plain names on every rebuild
        /// and clashing later ones get the id suffix. Each add is made without notification,
        /// leaving the single event to RecreateSyncPointLinks.
        /// </summary>
        private bool AddLinksFromSyncPointSet()
        {
            var syncPointsToLink =
                serviceLocator.Sync.SyncPointSet
                    .Where(sp => GetLinkType(sp)!= SyncPointLinkType.Unknown)
                    .OrderBy(sp => sp.Id.Id)
                    .ToArray();

            log.Debug($"Adding {syncPointsToLink.Length} links.");

            var didAnyLinkChanged = false;
            foreach (var syncPoint in syncPointsToLink)
            {
                didAnyLinkChanged |= AddOrUpdateLink(syncPoint, false);
            }
            return didAnyLinkChanged;
        }

        /// <summary>
        /// Returns a copy, so callers can enumerate while links change.
        /// </summary>
        public IEnumerable<SyncPointLink> GetLinks()
        {
            lock (sync)
            {
                return linkPathToLinkMap.Values.ToArray(); 
            }
        }

        public bool TryGetSyncPointLink(SyncPath linkSyncPath, out SyncPointLink syncPointLink)
        {
            lock (sync)
            {
                return linkPathToLinkMap.TryGetValue(linkSyncPath, out syncPointLink);
            }
        }

        public bool TryGetSyncPointLink(SyncPointId syncPointId, out SyncPointLink syncPointLink)
        {
            lock (sync)
            {
                return syncPointIdToLinkMap.TryGetValue(syncPointId, out syncPointLink);
            }
        }

        /// <summary>
        /// Reads linkPathToLinkMap without locking; the callers in this class reach it while
        /// holding sync. Only the name of the given path is used, rebased onto the drive root.
        /// </summary>
        protected virtual bool TryGetLinkByLinkPathIgnoreExtension(SyncPath linkSyncPath, out SyncPointLink syncPointLink)
        {
            // Try all possible known combinations
            foreach (var extendedLinkPath in GetExtendedLinkPaths(linkSyncPath.OriginalName))
            {
                if (linkPathToLinkMap.TryGetValue(extendedLinkPath, out syncPointLink))
                {
                    return true;
                }
            }

            syncPointLink = null;
            return false;
        }

        /// <summary>
        /// Same lookup as TryGetLinkByLinkPathIgnoreExtension without returning the link; reached
        /// through ConstructLinkPath while sync is held.
        /// </summary>
        protected virtual bool ContainsLinkByLinkPathIgnoreExtension(SyncPath linkSyncPath)
        {
            // Try all possible known combinations
            foreach (var extendedLinkPath in GetExtendedLinkPaths(linkSyncPath.OriginalName))
            {
                if (linkPathToLinkMap.ContainsKey(extendedLinkPath))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Throws for Unknown, so it must only be called for sync points GetLinkType accepts.
        /// </summary>
        protected string GetLinkExtension(SyncPoint syncPoint)
        {
            switch (GetLinkType(syncPoint))
            {
                case SyncPointLinkType.UnmappedRoot:
                case SyncPointLinkType.UnmappedChild:
                    return URL_FILE_EXTENSION;
                case SyncPointLinkType.MappedLocal:
                case SyncPointLinkType.MappedLocalChild:
                case SyncPointLinkType.MappedInDriveChild:
                    return SHORTCUT_EXTENSION;
            }

            throw new NotSupportedException($"Syncpoint '{syncPoint}' link type {GetLinkType(syncPoint)} is not supported.");
        }

        /// <summary>
        /// Returns false for Unknown types and when a mapped shortcut could not be built.
        /// </summary>
        protected bool TryCreateSyncPointLink(SyncPoint syncPoint, SyncPath linkSyncPath,
            out SyncPointLink syncPointLink)
        {
            switch (GetLinkType(syncPoint))
            {
                case SyncPointLinkType.UnmappedRoot:
                case SyncPointLinkType.UnmappedChild:
                    syncPointLink = CreateUnmappedSyncPointLink(syncPoint, linkSyncPath);
                    break;
                case SyncPointLinkType.MappedLocal:
                case SyncPointLinkType.MappedLocalChild:
                case SyncPointLinkType.MappedInDriveChild:
                    syncPointLink = CreateMappedSyncPointLink(syncPoint, linkSyncPath);
                    break;
                default:
                    syncPointLink = null;
                    break;
            }
            return syncPointLink != null;
        }

        private SyncPointLink CreateMappedSyncPointLink(SyncPoint syncPoint, SyncPath linkSyncPath)
        {
            byte[] shortcutBytes = GetMappedShortcutBytes(syncPoint);
            if (shortcutBytes == null)
            {
                log.Error($"Could not find shortcut bytes of link '{linkSyncPath}' to syncpoint '{syncPoint.SyncPath}'.");
                return null;
            }

            return new SyncPointLink(syncPoint, linkSyncPath, serviceLocator.GetUtcNow(), shortcutBytes);
        }

        /// <summary>
        /// The URL-file content is not checked for null, unlike the mapped case.
        /// </summary>
        private SyncPointLink CreateUnmappedSyncPointLink(SyncPoint syncPoint, SyncPath linkSyncPath)
        {
            byte[] shortcutBytes = GetUnmappedShortcutBytes(syncPoint);
            return new SyncPointLink(syncPoint, linkSyncPath, serviceLocator.GetUtcNow(), shortcutBytes);
        }

        /// <summary>
        /// For Reports this gives the drive root path plus Reports, Reports.lnk and Reports.url,
        /// the three names a link can take.
        /// </summary>
        private SyncPath[] GetExtendedLinkPaths(string linkName)
        {
            var basePath = DriveSyncPath.Append(linkName);
            return new [] { basePath, basePath.AppendToName(SHORTCUT_EXTENSION), basePath.AppendToName(URL_FILE_EXTENSION) };
        }

        /// <summary>
        /// Builds a shortcut with directory and offline attributes pointing at the sync point's
        /// original local path; shared sync points get the icon file next to the running assembly.
        /// The serialized shortcut bytes become the link's content.
        /// </summary>
        protected virtual byte[] GetMappedShortcutBytes(SyncPoint syncPoint)
        {
            using (var shortcut = new ShellLink(syncPoint.State == SyncPointState.ImplicitlyMappedInDrive, FileAttributes.Directory | FileAttributes.Offline))
            {
                if (syncPoint.Shared)
                {
                    var iconPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) +
                        "\\dordalor.ico";
                    shortcut.IconLocation = new ShellResourceLocation(iconPath, 0);
                }

                shortcut.Description = syncPoint.DisplayName;
                shortcut.Path = syncPoint.SyncPath.CalculateOriginalPath();
                return shortcut.ReadAllBytes();
            }
        }

        /// <summary>
        /// The content is built from the sync point id alone, so it does not change when the name
        /// or path changes.
        /// </summary>
        protected virtual byte[] GetUnmappedShortcutBytes(SyncPoint syncPoint)
        {
            return UrlSchemeCommands.CreateSyncPointBrowseCommandContent(syncPoint.Id);
        }

        #endregion

        /// <summary>
        /// Guards the three maps; the lock is taken again inside RemoveAllLinks and AddOrUpdateLink
        /// during a rebuild, which works because Monitor locks are reentrant on the same thread.
        /// </summary>
        private readonly object sync = new object();

        /// <summary>
        /// Set by UpdateLinksVisibilityFromPolicyAndSettings and read by GetLinkType for child and
        /// implicitly mapped sync points.
        /// </summary>
        private bool showLinksToSubFolderShares = DEFAULT_SHOW_LINKS_TO_SUBFOLDER_SHARES;
    }
}
