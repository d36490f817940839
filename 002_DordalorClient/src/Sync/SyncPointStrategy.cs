namespace Dordalor.Client.Sync
{
    using log4net;

    using Retlang.Core;

    using Dordalor.Client.Cache;
    using Dordalor.Client.Certificates;
    using Dordalor.Client.Drive;
    using Dordalor.Client.Exclude;
    using Dordalor.Client.IO;
    using Dordalor.Client.Rest;
    using Dordalor.Client.RestExtensions;
    using Dordalor.Client.Startup;
    using Dordalor.Client.Upgrade;

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using Path = System.IO.Path;

    /// <summary>
    /// A thread-safe management class for creating, unmapping, restricting, upgrading, deleting, and making 
    /// suggestions for syncpoints.
    /// Can be replaced by <see cref="StartupTaskManager"/> with a subclass that has different behavior.
    /// </summary>
    public class SyncPointStrategy : ISyncPointStrategy, IInitializable, IStartable
    {
        // ReSharper disable once MemberCanBePrivate.Global
        // ReSharper disable FieldCanBeMadeReadOnly.Global
        // ReSharper disable InconsistentNaming
        protected ServiceLocator serviceLocator;
        // ReSharper restore InconsistentNaming
        // ReSharper restore FieldCanBeMadeReadOnly.Global

        private ISyncPointSet syncPointSet;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            this.syncPointSet = this.serviceLocator.Sync.SyncPointSet;
        }

        public void Start()
        {
            if ( serviceLocator.Upgrade.UpgradeTracker.IsUpgradeNeeded( UpgradeNeeded.AddSpecialFoldersAsEmbeddedSyncPoints ) )
            {
                // this runs on the config fiber (usually), the person who calls this is usually the io fiber
                serviceLocator.Sync.SyncPointsReady.Subscribe( serviceLocator.IO.Fiber.WithMessage( Message.SyncPointMessage.BuildSyncPointsFromConfigReply ), message =>
                {
                    // run on the io fiber
                    foreach ( SyncPoint syncPoint in this.serviceLocator.Sync.SyncPointSet.Where( sp => sp.State.IsMapped() ) )
                    {
                        // code to add special folders is called after each sync point
                        // a new sync point could be added while adding special folders, but in practice this is unlikely
                        this.AddSpecialFoldersAsEmbeddedSyncPointsIfAny( syncPoint );
                    }

                    // The upgrade is marked complete after one pass even if some special folders
                    // could not be added, since those failures are only logged.
                    this.serviceLocator.Upgrade.UpgradeTracker.SetUpgradeComplete( UpgradeNeeded.AddSpecialFoldersAsEmbeddedSyncPoints );
                } );
            }
        }

        // so we don't add the same sync point twice
        private object addSync = new object();

        /// <summary>
        /// Returns true if this can create a new sync point in this path.
        /// </summary>
        /// <remarks>At the moment, we don't want to allow some nested sync points as
        /// it makes it unclear to the user where do deletes and unsupported writes have
        /// to go.
        /// 
        /// 1. Allow mapped folders (sync points) to not nest to other sync points. 
        /// 2. Allow mapped folders (sync points) to nest into unmapped folders but reverse not. 
        /// 3. Disallow to  map a root sync point folder into the storage of another.
        /// </remarks>
        public CanMapAtPathStatus CanCreateSyncPointAtPath( SyncPath syncPath, out SyncPoint conflictingSyncPoint )
        {
            Exclusion exclusion;
            return this.CanCreateSyncPointAtPath( syncPath, out conflictingSyncPoint, out exclusion );
        }

        public CanMapAtPathStatus CanCreateSyncPointAtPath( SyncPath syncPath, out SyncPoint conflictingSyncPoint, out Exclusion exclusion )
        {
            exclusion = null;

            if ( string.IsNullOrEmpty( syncPath.CalculateOriginalPath() ) )
            {
                conflictingSyncPoint = null;
                return CanMapAtPathStatus.Invalid;
            }
            // A path that is not rooted is reported with the network-drive status, not Invalid.
            if ( !Path.IsPathRooted( syncPath.CalculateOriginalPath() ) )
            {
                conflictingSyncPoint = null;
                return CanMapAtPathStatus.CanNotMapFromNetworkDrive;
            }
            // Drive related check
            CanMapAtPathStatus ret = this.DriveCheckToMapSyncPoint( syncPath );
            if ( ret != CanMapAtPathStatus.True )
            {
                conflictingSyncPoint = null;
                return ret;
            }
            // Windows doesn't allow to create folders with forward or backslash in name
            if ( syncPath.OriginalName.IndexOfAny( new[] { '\\', ':' } ) != -1 )
            {
                conflictingSyncPoint = null;
                return CanMapAtPathStatus.FolderNameContainsSlash;
            }

            // Can't create new syncpoint in the default syncpoint folder when it doesn't exist. It gets created lazily.
            SyncPath defaultLocation = this.serviceLocator.Settings.RegistrySettings.DefaultSyncPointLocation;
            // The default location itself can never become a sync point, whether or not it exists
            // yet.
            if ( syncPath == defaultLocation )
            {
                conflictingSyncPoint = null;
                return CanMapAtPathStatus.CanNotMapDefaultSyncpointLocation;

            }
            if ( !this.HasWritePermissionAtPath( syncPath ) )
            {
                conflictingSyncPoint = null;
                return CanMapAtPathStatus.AccessDenied;
            }
            // Check FS invariants
            if ( !this.serviceLocator.Platform.DirectoryNameValid( syncPath.OriginalName ) )
            {
                conflictingSyncPoint = null;
                return CanMapAtPathStatus.Invalid;
            }
            conflictingSyncPoint = null;
            exclusion = null;
            // Check if we have an exclude rule blocking it, or give us one if we make it through the gauntlet
            foreach ( Exclusion e in this.serviceLocator.Exclude.ExclusionSet.Where(
                e => ( e is DirectoryExclusion || e is RegexExclusion ) && e.Excludes( syncPath, true ) ) )
            {
                DirectoryExclusion de = e as DirectoryExclusion;
                // An exclusion on exactly this folder blocks only when it is mandatory. A
                // non-mandatory one is ignored, because creating the sync point removes it.
                if ( de != null && de.SyncPath == syncPath )
                {
                    if ( !e.Mandatory )
                    {
                        continue;
                    }
                    exclusion = e;
                    return CanMapAtPathStatus.Excluded;
                }
                // Among the matching exclusions the first one wins, except that a mandatory one
                // replaces a non-mandatory one. For example, a regex exclusion followed by a
                // mandatory directory exclusion of a parent yields the mandatory one.
                if ( exclusion == null || ( e.Mandatory && !exclusion.Mandatory ) )
                {
                    exclusion = e;
                }
            }
            if ( exclusion != null )
            {
                return CanMapAtPathStatus.Excluded;
            }

            SyncPointType? mappingType = this.serviceLocator.Platform.GetSyncPointType( syncPath );

            var sameSyncPoint = this.serviceLocator.Sync.SyncPointSet.GetSyncPointForPath( syncPath );
            if ( sameSyncPoint != null )
            {
                // A special folder type may sit inside an existing sync point. It is still refused
                // when the owner is mapped at exactly this path. Any other type inside a sync
                // point is always refused.
                if ( !mappingType.IsSpecialSyncPointType() || sameSyncPoint.SyncPath == syncPath )
                {
                    conflictingSyncPoint = sameSyncPoint;
                    return CanMapAtPathStatus.ContainedInSyncPoint;
                }
            }

            // A special folder type that passed the checks above is allowed without looking for
            // sync points nested below it.
            if ( mappingType.IsSpecialSyncPointType() )
            {
                conflictingSyncPoint = null;
                return CanMapAtPathStatus.True;
            }

            bool isContainedInDefaultSyncPointLocation = syncPath.IsContainedWithin( defaultLocation );
            foreach ( SyncPoint sp in this.serviceLocator.Sync.SyncPointSet.Where(s=>s.State.IsMapped() && s.SyncPath.IsContainedWithin(syncPath)))
            {
                // When the new path lies under the default location, only mapped sync points that
                // are also under the default location conflict. Those outside it are skipped.
                if ( isContainedInDefaultSyncPointLocation )
                {
                    if ( !sp.SyncPath.IsContainedWithin( defaultLocation ) )
                    {
                        continue;
                    }
                    conflictingSyncPoint = sp;
                    return CanMapAtPathStatus.ContainsSyncPoint;
                }
                // Outside the default location, a contained sync point conflicts unless it lives
                // in the default location, is a special type, or is in the drive.
                if ( !sp.SyncPath.IsContainedWithin( defaultLocation ) && !sp.Type.IsSpecialSyncPointType() && !sp.State.IsDrive() )
                {
                    conflictingSyncPoint = sp;
                    return CanMapAtPathStatus.ContainsSyncPoint;
                }
            }
            conflictingSyncPoint = null;
            return CanMapAtPathStatus.True;
        }

        /// <summary>
        /// Determines if a syncpoint can be created at a path based on its drive type
        /// </summary>
        /// <param name="syncPath"></param>
        /// <returns></returns>
        public CanMapAtPathStatus DriveCheckToMapSyncPoint( SyncPath syncPath )
        {
            // Any failure while finding the drive type is logged, and mapping is then allowed.
            try
            {
                // Drive type matters only when external drives are disallowed. Otherwise every
                // drive type is accepted.
                if ( !this.serviceLocator.Settings.RegistrySettings.AllowExternalDrives )
                {
                    DriveTypes drivetype = this.serviceLocator.ExternalMappedDriveChecker.CheckDriveType( syncPath );
                    switch ( drivetype )
                    {
                        case DriveTypes.External:
                            log.InfoFormat( "Checking: can't map ExternalDrive({0}) {1}", drivetype, syncPath );
                            return CanMapAtPathStatus.CanNotMapFromExternalDrive;

                        case DriveTypes.Removable:
                            log.InfoFormat( "Checking: can't map ExternalDrive({0}) {1}", drivetype, syncPath );
                            return CanMapAtPathStatus.CanNotMapFromExternalDrive;
                        case DriveTypes.Network:
                            log.InfoFormat( "Checking: can't map ExternalDrive({0}) {1}", drivetype, syncPath );
                            return CanMapAtPathStatus.CanNotMapFromNetworkDrive;

                        case DriveTypes.UNCPath:
                            log.InfoFormat( "Checking: can't map ExternalDrive({0}) {1}", drivetype, syncPath );
                            return CanMapAtPathStatus.CanNotMapFromNetworkDrive;

                        // Unknown, fixed and unlisted drive types are all allowed. Only external,
                        // removable, network and UNC paths are refused.
                        case DriveTypes.Unknown:
                            log.WarnFormat( "Checking: Can't determine drive type, returning True for {0}", syncPath );
                            return CanMapAtPathStatus.True;

                        case DriveTypes.Fixed:
                            return CanMapAtPathStatus.True;

                        default:
                            log.WarnFormat( "Checking: unknown drivetype {1} for {0}, returning True", syncPath,
                                drivetype );
                            return CanMapAtPathStatus.True;
                    }
                }
                else
                {
                    return CanMapAtPathStatus.True;
                }
            }
            catch ( Exception ex )
            {
                log.Error( string.Format( "Checking {0}", syncPath ), ex ); //log error but return success
                return CanMapAtPathStatus.True;
            }
        }

        /// <summary>
        /// Returns true if a sync point be mapped 
        /// </summary>
        public CanMapAtPathStatus CanMapSyncPoint( SyncPoint syncPoint, SyncPath syncPath, out IEnumerable<SyncPoint> conflictingSyncPoints )
        {
            // Explicitly mapped descendants are checked first and returned as the conflicts, ahead
            // of any drive or path rule.
            conflictingSyncPoints = this.serviceLocator.Sync.SyncPointSet.GetExplicitlyMappedDescendentsForSyncPoint( syncPoint ).ToArray();
            if ( conflictingSyncPoints.Any() )
            {
                return CanMapAtPathStatus.ChildAlreadyMapped;
            }
            if ( syncPath.IsContainedWithin( this.serviceLocator.Drive.DriveHandler.SyncPath ) )
            {
                if ( !syncPoint.Capabilities.MappingType.SupportsDrive() )
                {
                    return CanMapAtPathStatus.CanNotMapLocalSyncPointInDordalorDrive;
                }
                // Inside the drive folder a sync point may only be a direct child of it. Any
                // deeper path is Invalid.
                if ( syncPath.ParentSyncPath != this.serviceLocator.Drive.DriveHandler.SyncPath )
                {
                    return CanMapAtPathStatus.Invalid;
                }
            }
            else
            {
                // A sync point that cannot be mapped locally is refused outside the drive only
                // while the drive is enabled. With the drive disabled it falls through to the path
                // checks.
                if ( !syncPoint.Capabilities.MappingType.SupportsLocal() && this.serviceLocator.Drive.DriveHandler.IsEnabled )
                {
                    return CanMapAtPathStatus.CanNotMapDriveSyncPointOnLocalDrive;
                }
                SyncPoint conflictingSyncPoint;
                CanMapAtPathStatus status = this.CanMapSyncPointAtPath( syncPath, out conflictingSyncPoint );
                if ( conflictingSyncPoint != null )
                {
                    conflictingSyncPoints = new[] { conflictingSyncPoint };
                }
                return status;
            }
            return CanMapAtPathStatus.True;
        }

        /// <summary>
        /// Returns true if this can map a sync point with these constraints:
        /// * You cannot map a drive sync point locally when you have a drive enabled
        /// </summary>
        private CanMapAtPathStatus CanMapSyncPointAtPath( SyncPath syncPath, out SyncPoint conflictingSyncPoint )
        {
            if ( this.serviceLocator.Settings.RegistrySettings.DisableLocalSyncPointMapping )
            {
                conflictingSyncPoint = null;
                return CanMapAtPathStatus.CanNotMapLocalSyncpoints;
            }
            Exclusion exclusion;
            CanMapAtPathStatus ret = this.CanCreateSyncPointAtPath( syncPath, out conflictingSyncPoint, out exclusion );
            // Being inside a special-folder sync point does not block mapping, as long as the new
            // path is not that sync point's own path.
            if ( ( CanMapAtPathStatus.ContainedInSyncPoint == ret ) && conflictingSyncPoint.Type.IsSpecialSyncPointType() && ( conflictingSyncPoint.SyncPath != syncPath ) )
            {
                conflictingSyncPoint = null;
                return CanMapAtPathStatus.True;
            }

            return ret;
        }

        /// <summary>
        /// Create and map a sync point at the specified sync path. Optionally restrict folder permissions. If the operation
        /// is not possible, a CantCreateSyncpointException is thrown with the appropriate status within it.
        /// </summary>
        /// <param name="syncPath">The sync path where the new sync point should be mapped to.</param>
        /// <param name="suppressNotifications">Notifications should be suppressed.</param>
        /// <param name="participants">Participant (only for 'Move' as 'Other_Participant')</param>
        /// <exception cref="InvalidOperationException">Thrown if the sync path is not valid.</exception>
        public SyncPoint CreateSyncPoint( SyncPath syncPath, bool suppressNotifications = false, IEnumerable<Participant> participants = null )
        {
            // The lock is held for the whole check-then-add so two callers cannot both pass
            // CanCreateSyncPointAtPath for the same path and add it twice. It is reentrant on the
            // same thread, which the nested call through
            // AddSpecialFoldersAsEmbeddedSyncPointsIfAny back into CreateSyncPoint relies on.
            lock ( this.addSync )
            {
                SyncPoint conflictingSyncPoint;
                Exclusion exclusion;
                CanMapAtPathStatus status = this.CanCreateSyncPointAtPath(syncPath, out conflictingSyncPoint, out exclusion );
                if ( status != CanMapAtPathStatus.True )
                {
                    if ( exclusion != null )
                    {
                        throw new CantCreateSyncpointException(
                            syncPath,
                            status,
                            exclusion );
                    }

                    throw new CantCreateSyncpointException(
                        syncPath,
                        status,
                        conflictingSyncPoint );
                }
                // The length limit is checked only after every CanCreateSyncPointAtPath rule
                // passes, so those statuses take precedence over FolderNameTooLong.
                if ( syncPath.OriginalName.Length > SyncPointStrategy.MAX_SYNCPOINT_NAME_LENGTH )
                {
                    throw new CantCreateSyncpointException( syncPath, CanMapAtPathStatus.FolderNameTooLong );
                }

                // A non-mandatory exact directory exclusion is skipped by CanCreateSyncPointAtPath
                // rather than blocking, so it has to be removed here or it would keep excluding
                // the folder just turned into a sync point.
                this.RemoveExclusionForDirectory( syncPath );

                string name = syncPath.OriginalName;
                SyncPointType? type = this.serviceLocator.Platform.GetSyncPointType( syncPath );
                // Special folder types are kept as one sync point per type. An unmapped one of
                // that type is remapped to this path instead of adding a second. A mapped one
                // makes the call fail with Invalid.
                if ( type.IsSpecialSyncPointType() )
                {
                    SyncPoint exisitingSyncPoint = this.syncPointSet.FirstOrDefault( sp => sp.Type == type );
                    if ( exisitingSyncPoint != null )
                    {
                        if ( exisitingSyncPoint.State.IsMapped() )
                        {
                            throw new CantCreateSyncpointException(
                                syncPath,
                                CanMapAtPathStatus.Invalid,
                                exisitingSyncPoint );

                        }
                        exisitingSyncPoint = exisitingSyncPoint
                            .SetState( SyncPointState.MappedLocally, syncPath );
                        this.syncPointSet.UpdateSyncPoint( exisitingSyncPoint );
                        // optionally notify user sync point created
                        if ( !suppressNotifications )
                        {
                            var alert = new AlertMessage( AlertType.SyncPointCreated, exisitingSyncPoint.SyncPath, exisitingSyncPoint.Name );
                            this.serviceLocator.Events.AlertMessage.Publish( alert );
                        }
                        return exisitingSyncPoint;
                    }
                }
                var newSyncPoint = this.syncPointSet.AddSyncPoint( syncPath, name, type, SyncPointState.MappedLocally, participants );

                // AddSyncPoint may return a sync point that is not mapped. In that case a
                // CouldNotMap alert is raised, unless suppressed, and null is returned instead of
                // throwing.
                if ( newSyncPoint.State.IsMapped() )
                {
                    if ( !suppressNotifications )
                    {
                        // tell the UI a sync point mapped
                        var alert = new AlertMessage( AlertType.SyncPointCreated, newSyncPoint.SyncPath, newSyncPoint.Name );
                        this.serviceLocator.Events.AlertMessage.Publish( alert );
                    }

                    // Special folders are embedded only into non-special, locally mapped sync
                    // points. The special sync points this creates fail this test themselves, so
                    // the nested CreateSyncPoint calls do not recurse further.
                    if ( !newSyncPoint.Type.IsSpecialSyncPointType() && newSyncPoint.State.IsLocal() )
                    {
                        this.AddSpecialFoldersAsEmbeddedSyncPointsIfAny( newSyncPoint, suppressNotifications );
                    }

                    StorageEndpoint storageEndpoint;
                    // The certificate prompt is published only when the storage endpoint is found.
                    // The sync point is returned whether or not a certificate is supplied.
                    if ( newSyncPoint.RequiresCertificate && !newSyncPoint.IsCertificateProvided &&
                         this.serviceLocator.Sync.StorageEndpointSet.TryGetStorageEndpoint( newSyncPoint.StorageEndpointId, out storageEndpoint ) )
                    {
                        // let the user know if they want to edit the cert, cert isn't necesarily required to continue upload
                        this.serviceLocator.Certificate.CertificateRequired.Publish( new CertificateRequiredMessage( storageEndpoint, newSyncPoint, UserNotificationMode.Implicit ) );
                    }

                    return newSyncPoint;
                }
                else
                {
                    if ( !suppressNotifications )
                    {
                        // couldn't map the new syncpoint, let the user know
                        var alert = new AlertMessage( AlertType.CouldNotMap, syncPath, syncPath.CalculateOriginalPath() );
                        this.serviceLocator.Events.AlertMessage.Publish( alert );
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Adds special folders contained in <paramref name="syncPoint" /> as embedded sync points
        /// </summary>
        /// <param name="syncPoint">A sync point that has special folders</param>
        private void AddSpecialFoldersAsEmbeddedSyncPointsIfAny( SyncPoint syncPoint, bool suppressNotifications = false )
        {
            foreach ( var sfsp in this.serviceLocator.Platform.SpecialPaths().Where( sfsp => sfsp.IsContainedWithin( syncPoint.SyncPath ) ) )
            {
                try
                {
                    // Only special folders not already mapped at exactly their own path are
                    // created. A CreateSyncPoint refusal is logged and the loop moves on to the
                    // next special folder.
                    if ( this.serviceLocator.Sync.SyncPointSet.GetSyncPointForPath( sfsp ).SyncPath != sfsp )
                    {
                        try
                        {
                            this.CreateSyncPoint( sfsp, suppressNotifications );
                        }
                        catch ( CantCreateSyncpointException cantCreateEx )
                        {
                            log.Error( string.Format( "Could not add special folder {0} as embedded syncpoint", sfsp ),
                                cantCreateEx );
                            // don't know what a reasonable notification to the user would be here since this isn't something the user just did
                        }
                    }
                }
                catch ( CantCreateSyncpointException cantCreateEx )
                {
                    log.Warn( cantCreateEx );
                }
                catch ( Exception ex )
                {
                    log.Error( string.Format( "Could not add special folder {0} as embedded syncpoint", sfsp ), ex );
                    // don't know what a reasonable notification to the user would be here since this isn't something the user just did
                }
            }
        }

        /// <summary>
        /// Map a sync point to the specified sync path. If the operation is not possible, a CantCreateSyncpointException is thrown.
        /// </summary>
        /// <param name="syncPoint">The sync point to map.</param>
        /// <param name="syncPath">The sync path where the new sync point should be mapped to.</param>
        public virtual SyncPoint MapSyncPoint( SyncPoint syncPoint, SyncPath syncPath )
        {
            lock ( this.addSync )
            {
                IEnumerable<SyncPoint> conflictingSyncPoints;
                CanMapAtPathStatus status = this.CanMapSyncPoint( syncPoint, syncPath, out conflictingSyncPoints );

                if ( status != CanMapAtPathStatus.True )
                {
                    throw new CantCreateSyncpointException( status, syncPoint, syncPath, conflictingSyncPoints.ToList() );
                }

                this.RemoveExclusionForDirectory( syncPath );

                // MappedInDrive requires both a direct child of the drive folder and an enabled
                // drive. Every other case is MappedLocally.
                SyncPointState state = syncPath.ParentSyncPath == this.serviceLocator.Drive.DriveHandler.SyncPath && this.serviceLocator.Drive.DriveHandler.IsEnabled ? SyncPointState.MappedInDrive : SyncPointState.MappedLocally;

                syncPoint = syncPoint.SetState( state, syncPath );

                if ( syncPath.IsContainedWithin( this.serviceLocator.Settings.RegistrySettings.DefaultSyncPointLocation ) )
                {
                    IDirectoryAdapter defaultFolder = this.serviceLocator.IO.FileSystemAdapter.GetDirectory(
                        this.serviceLocator.Settings.RegistrySettings.DefaultSyncPointLocation );
                    // The default location is created lazily on the first mapping inside it. Its
                    // permissions are restricted with alerts suppressed, and listeners are told
                    // about the new folder.
                    if ( !defaultFolder.Exists )
                    {
                        defaultFolder.Create();
                        this.RestrictFolderPermissions( this.serviceLocator.Settings.RegistrySettings.DefaultSyncPointLocation, true );
                        this.serviceLocator.Events.DefaultSyncPointLocationUpdated.Publish( defaultFolder.SyncPath );
                    }
                }
                if ( syncPoint.State == SyncPointState.MappedLocally )
                {
                    IDirectoryAdapter localFolder = this.serviceLocator.IO.FileSystemAdapter.GetDirectory( syncPath );
                    // Only a newly created folder gets restricted permissions. An existing local
                    // folder is mapped with the permissions it already has.
                    if ( !localFolder.Exists )
                    {
                        localFolder.Create();
                        this.RestrictFolderPermissions( syncPath );
                    }
                }
                // The set is updated before the special-folder pass, so that pass sees this sync
                // point as mapped at its new path.
                this.syncPointSet.UpdateSyncPoint( syncPoint );
                this.AddSpecialFoldersAsEmbeddedSyncPointsIfAny( syncPoint );
                return syncPoint;
            }
        }

        /// <summary>
        /// Returns true if we have write permission to the path.
        /// New platforms that inherit SyncPointStrategy can override this
        /// method to add support for OS specific permissions.
        /// </summary>
        /// <param name="syncPath"></param>
        /// <returns></returns>
        public virtual bool HasWritePermissionAtPath( SyncPath syncPath )
        {
            return true;
        }

        /// <summary>
        /// Scan the exclusion set for a directory exclusion that is exactly one for a given sync path
        /// </summary>
        /// <param name="syncPath"></param>
        /// <returns></returns>
        private DirectoryExclusion GetExactDirectoryExclusion( SyncPath syncPath )
        {
            return this.serviceLocator.Exclude.ExclusionSet.OfType<DirectoryExclusion>().FirstOrDefault(
                de => de.SyncPath == syncPath );
        }

        /// <summary>
        /// Looks for a directory exclusion matching the passed in path.
        /// If one is found, it is removed from the exclusion set.
        /// </summary>
        protected void RemoveExclusionForDirectory( SyncPath syncPath )
        {
            DirectoryExclusion exactExclusion = this.GetExactDirectoryExclusion( syncPath );
            if ( exactExclusion != null )
            {
                log.InfoFormat( "Removing folder exclusion {0}", exactExclusion );

                int[] idToRemove = { exactExclusion.Id };

                IEnumerable<int> otherExcludes;
                // Retries until the set accepts the removal. The ids of all other exclusions are
                // sent with it and are rebuilt from the current set on every pass, so each attempt
                // reflects the set as it stands at that moment.
                do
                {
                    otherExcludes =
                        this.serviceLocator.Exclude.ExclusionSet.Select( e => e.Id ).Where(
                            id => id != exactExclusion.Id );
                }
                while ( !this.serviceLocator.Exclude.ExclusionSet.RemoveExclusions( idToRemove, otherExcludes ) );
            }
        }

        /// <summary>
        /// Determines if the sync point can be unmapped
        /// </summary>
        /// <returns>One of the status values from CanUnmap</returns>
        public CanUnmap CanUnmapSyncPoint( SyncPoint syncPoint )
        {
            // Implicitly mapped folders cannot be unmapped directly.
            if ( syncPoint.State.IsMappedImplicitly() )
            {
                return CanUnmap.CanNotUnmapImplicitlyMappedFolder;
            }
            // Unless unmapping is allowed by setting, a sync point that contains any backup folder
            // cannot be unmapped.
            if ( !this.serviceLocator.Settings.RegistrySettings.AllowUserToUnmap && this.serviceLocator.BackupFolderSet.FoldersToMap.Any( f => f.IsContainedWithin( syncPoint.SyncPath ) ) )
            {
                return CanUnmap.CanNotUnmapBackupFolder;
            }
            return CanUnmap.True;
        }

        /// <summary>
        /// Update syncpath state to Unmapped. Throws CantUnmapException if it isn't possible.
        /// </summary>
        /// <returns>The modified sync point</returns>
        public SyncPoint UnmapSyncPoint( SyncPoint syncPoint )
        {
            CanUnmap ret = this.CanUnmapSyncPoint( syncPoint );
            if ( ret != CanUnmap.True )
            {
                throw new CantUnmapException( syncPoint, ret );
            }
            // The instance returned by SetState is the one stored and returned, with its path
            // cleared.
            syncPoint = syncPoint.SetState( SyncPointState.Unmapped, null );
            this.syncPointSet.UpdateSyncPoint( syncPoint );
            return syncPoint;
        }

        /// <summary>
        /// Restricts the permissions for the passed in sync path so only the current user can access them
        /// </summary>
        public bool RestrictFolderPermissions( SyncPath syncPath, bool suppressNotifications = false )
        {
            // Null throws before any file system call. Every other failure returns false instead
            // of throwing.
            if ( null == syncPath )
            {
                throw new ArgumentNullException( Resources.AppStrings.ArgumentSyncPathMustNotBeNull );
            }
            try
            {
                this.serviceLocator.IO.FileSystemAdapter.RestrictDirectoryPermissions( syncPath );
                log.InfoFormat( "Restricted folder permissions on {0}", syncPath );
                return true;
            }
            catch ( CantSetDirectoryPermissionsException ex )
            {
                log.Warn( string.Format( "Could not restrict folder permissions for {0}", ex.SyncPath ), ex );
                if ( !suppressNotifications )
                {
                    var message = new AlertMessage( AlertType.CantRestristSyncpointDirPermissions );
                    this.serviceLocator.Events.AlertMessage.Publish( message );
                }
                return false;
            }
            catch ( Exception ex )
            {
                log.Warn( string.Format( "Could not restrict folder permissions for {0}", syncPath ), ex );
                return false;
            }
        }

        /// <summary>
        /// Restricts permissions on this syncpoint's root folder but not its children
        /// </summary>
        /// <param name="syncPath">the sync path to restrict</param>
        /// <param name="suppressNotifications">whether to suppress notifications if the fix fails</param>
        /// <returns>true if the fix seemed possible</returns>
        public bool FixFolderOwnerOnlyPermissions( SyncPath syncPath, bool suppressNotifications = false )
        {
            try
            {
                // False is also returned when the adapter reports no change without throwing.
                if ( this.serviceLocator.IO.FileSystemAdapter.FixSyncpointFolderPermissions( syncPath ) )
                {
                    log.InfoFormat( "Restricted folder permissions on {0}", syncPath );
                    return true;
                }
            }
            catch ( CantSetDirectoryPermissionsException ex )
            {
                log.Warn( string.Format( "Could not restrict folder permissions for  {0}", syncPath ), ex );
                if ( !suppressNotifications )
                {
                    var message = new AlertMessage( AlertType.CantRestristSyncpointDirPermissions );
                    this.serviceLocator.Events.AlertMessage.Publish( message );
                }
            }
            catch ( Exception ex )
            {
                log.Warn( string.Format( "Could not restrict folder permissions for  {0}", syncPath ), ex );
            }
            return false;
        }

        /// <summary>
        /// Make sure syncpoints follow rules to prevent undefined behavior (i.e. drive syncpoints are ok, local ones on drive only are not). Can
        /// also be used in sendmessage to prevent something from happening if we know it will lead to trouble.
        /// </summary>
        /// <param name="regionalOrchestrationLayerId"></param>
        public virtual void EnforceSyncPointRules( int regionalOrchestrationLayerId )
        {
            // ToArray: avoid possibility that UnmapSyncPoint causes sync point set to be invalidated
            foreach ( SyncPointId syncPointId in this.serviceLocator.Sync.SyncPointSet
                .Where( sp => sp.Id.RegionalOrchestrationLayerId == regionalOrchestrationLayerId )
                .ToArray()
                .Select( sp => sp.Id ) )
            {
                SyncPoint syncPoint;
                if ( this.serviceLocator.Sync.SyncPointSet.TryGetById( syncPointId, out syncPoint ) )
                {
                    // Rule one: a drive-capable sync point left MappedInDrive while the drive is
                    // disabled is unmapped.
                    if ( syncPoint.Capabilities.MappingType.SupportsDrive() )
                    {
                        if ( !this.serviceLocator.Drive.DriveHandler.IsEnabled && syncPoint.State == SyncPointState.MappedInDrive )
                        {
                            log.Warn( string.Format( "Syncpoint {0} was MappedInDrive but not Drive sync, unmapping.", syncPoint ) );
                            syncPoint = syncPoint.SetState( SyncPointState.Unmapped, null );
                            this.syncPointSet.UpdateSyncPoint( syncPoint );
                        }
                    }
                    else if ( syncPoint.State == SyncPointState.MappedInDrive )
                    {
                        log.Warn( string.Format( "Syncpoint {0} was MappedInDrive but not a Drive syncpoint, unmapping.", syncPoint ) );
                        syncPoint = syncPoint.SetState( SyncPointState.Unmapped, null );
                        this.syncPointSet.UpdateSyncPoint( syncPoint );
                    }

                    // Rule three: a drive-only sync point mapped locally while the drive is
                    // enabled is unmapped. This test uses the state left by the rules above, so an
                    // already unmapped sync point is not touched again.
                    if ( !syncPoint.Capabilities.MappingType.SupportsLocal() && syncPoint.State == SyncPointState.MappedLocally && this.serviceLocator.Drive.DriveHandler.IsEnabled )
                    {
                        log.Warn( string.Format( "Syncpoint {0} was MappedLocal but not a local syncpoint, unmapping.", syncPoint ) );
                        syncPoint = syncPoint.SetState( SyncPointState.Unmapped, null );
                        this.syncPointSet.UpdateSyncPoint( syncPoint );
                    }
                }
            }
        }

        /// <summary>
        /// Calculates the best fit sync path for the passed in syncpoint, taking into account
        /// invalid chars on the platform.
        /// </summary>
        /// <param name="syncPoint"></param>
        /// <param name="parentSyncPath"></param>
        /// <returns></returns>
        public SyncPath SuggestSyncPath( SyncPoint syncPoint, SyncPath parentSyncPath, string userSelectedName = "" )
        {
            // These standard user folders always get the platform's default path, whatever name
            // was given.
            if ( syncPoint.Type.IsAny(
                SyncPointType.Desktop, SyncPointType.Favorites, SyncPointType.MyDocuments,
                SyncPointType.MyMusic, SyncPointType.MyPictures ) )
            {
                return this.serviceLocator.Platform.GetDefaultSyncPointPath( syncPoint );
            }

            // Name precedence is the existing folder name, then the user's choice, then the sync
            // point name. A user-chosen name is ignored once the sync point has a path.
            string name = string.IsNullOrWhiteSpace(userSelectedName) ? syncPoint.Name : userSelectedName;
            if ( syncPoint.SyncPath != null )
            {
                name = syncPoint.SyncPath.OriginalName;
            }
            name = this.serviceLocator.Platform.RemoveInvalidFilenameCharacters( name );
            // If nothing is left after removing invalid characters, the sync point id is used as
            // the folder name.
            if ( string.IsNullOrWhiteSpace( name ) )
            {
                name = syncPoint.Id.ToString();
            }

            // For a sync point owned by someone else, the owner's name is appended unless company
            // policy says to ignore it. The result is cleaned again because the owner's name may
            // add invalid characters.
            if ( !syncPoint.IsCurrentUserOwner && this.serviceLocator.Sync.Session.CompanyPolicy.IncludeOwnerInFolderNamePolicy != Rest.IncludeOwnerInFolderNamePolicy.Ignored )
            {
                name = name + " - " + syncPoint.OwnerFirstName + " " + syncPoint.OwnerLastName;
            }

            // check if we have a user entered folder invalid because it contains the - user or other invalid chars
            name = this.serviceLocator.Platform.RemoveInvalidFilenameCharacters( name );

            try
            {
                // Used only as a probe. On .NET Framework, Path.Combine throws on invalid path
                // characters, and then the id replaces the name. The combined result is discarded.
                Path.Combine( parentSyncPath.CalculateOriginalPath(), name );
            }
            catch ( Exception ex )
            {
                log.Warn(
                    string.Format(
                        "Folder ({0}{1}{2}) contains invalid name characters, will use Syncpoint ID instead",
                        parentSyncPath, Path.DirectorySeparatorChar, name ), ex );
                name = syncPoint.Id.ToString();
            }
            // Only mapped siblings under the same parent count as taken names.
            var existingPaths =
                this.serviceLocator.Sync.SyncPointSet
                    .Where( sp => sp.State.IsMapped() && sp.SyncPath.ParentSyncPath == parentSyncPath )
                    .Select( sp => sp.SyncPath ).ToHashSet();

            SyncPath suggestedSyncPath = parentSyncPath.Append( name );
            // Only a sync point with no path yet is renamed on a clash. One that already has a
            // path keeps its own name even if a sibling uses it.
            if ( existingPaths.Contains( suggestedSyncPath ) && syncPoint.SyncPath == null )
            {
                // First fallback adds the id, for example "Projects" becomes "Projects - 42". If
                // that is taken too, the loop tries "Projects 2", "Projects 3" and so on. These
                // later names do not contain the id.
                suggestedSyncPath = parentSyncPath.Append( string.Format( "{0} - {1}", name, syncPoint.Id.Id ) );
                int n = 2;
                while ( existingPaths.Contains( suggestedSyncPath ) )
                {
                    suggestedSyncPath = parentSyncPath.Append( string.Format( "{0} {1}", name, n ) );
                    n++;
                }
            }

            return suggestedSyncPath;
        }

        /// <summary>
        /// Determines if a local folder can safely be deleted and provides a result
        /// that describes if the folder cannot be deleted. This allows UIs to show messages
        /// that explain the reasoning.
        /// </summary>
        /// <param name="syncPoint">The syncpoint containing the folder that would be deleted</param>
        /// <returns>true if the folder can be deleted, test for CanDeleteSyncPointResult for other cases</returns>
        public CanDeleteLocalFolderResult CanDeleteLocalFolder( SyncPoint syncPoint )
        {
            if ( syncPoint == null )
            {
                throw new ArgumentNullException( Resources.AppStrings.ArgumentSyncPointMustNotBeNull );
            }
            // Checks run in a fixed order, so a sync point that is not mapped locally reports
            // NotLocalFolder even if it is also special or due for remote wipe.
            if ( syncPoint.State != SyncPointState.MappedLocally )
            {
                log.Debug( string.Format( "Wouldn't delete local folder for SyncPoint:{0} in state:{1}",
                    syncPoint, syncPoint.State ) );
                return CanDeleteLocalFolderResult.NotLocalFolder;
            }
            // The user profile folder is never deleted, even when it is a plain mapped sync point.
            if ( syncPoint.SyncPath == this.serviceLocator.Platform.UserDirectoryPath )
            {
                log.Debug( string.Format( "Wouldn't delete local folder for user SyncPoint:{0}",
                    syncPoint ) );
                return CanDeleteLocalFolderResult.UserProfileFolder;
            }

            bool isSpecialFolder = syncPoint.Type.IsSpecialSyncPointType();

            if ( isSpecialFolder )
            {
                log.Debug( string.Format( "Wouldn't delete local folder for special Syncpoint:{0} of type:{1}",
                    syncPoint, syncPoint.Type ) );
                return CanDeleteLocalFolderResult.SpecialFolder;
            }

            // A folder due for remote wipe is not deleted here.
            if ( syncPoint.IsRemoteWipeRequired )
            {
                log.Debug( string.Format( "Wouldn't delete local folder for syncpoint {0} because it is upwiped", syncPoint ) );
                return CanDeleteLocalFolderResult.WillRemoteWipe;
            }

            return CanDeleteLocalFolderResult.True;
        }

        /// <summary>
        /// Determines if a syncpoint can safely be deleted
        /// </summary>
        /// <param name="syncPoint">The syncpoint to delete</param>
        /// <returns>true if the syncpoint can be deleted, test for CanDeleteSyncPointResult for other cases</returns>
        public bool CanDeleteSyncPoint( SyncPoint syncPoint )
        {
            if ( syncPoint == null )
            {
                throw new ArgumentNullException( Resources.AppStrings.ArgumentSyncPointMustNotBeNull );
            }
            // Implicitly mapped sync points are refused, as are any that CanUnmapSyncPoint
            // refuses, for example protected backup folders.
            return ( !syncPoint.State.IsMappedImplicitly() ) && this.CanUnmapSyncPoint( syncPoint ) == CanUnmap.True;
        }

        /// <summary>
        /// Deletes a syncpoint. Doesn't check <see cref="CanDeleteSyncPoint"/> first, so calling it
        /// might cause an exception in the syncpointset if the syncpoint is in a state that cannot be deleted.
        /// The path the syncpoint points to is only deleted if explicitly specified on the calling function.
        /// </summary>
        /// <param name="syncPoint"></param>
        /// <param name="alsoDeleteLocalFolder">set to true if the local folder should be removed too</param>
        public void DeleteSyncPoint( SyncPoint syncPoint, bool alsoDeleteLocalFolder )
        {
            // The entry is removed first. If the later soft delete fails, the entry stays deleted
            // and the folder stays on disk.
            this.syncPointSet.DeleteSyncPoint( syncPoint );
            if ( alsoDeleteLocalFolder )
            {
                IDirectoryAdapter directory = this.serviceLocator.IO.FileSystemAdapter.GetDirectory( syncPoint.SyncPath );
                // The folder is soft-deleted only when asked to and only when it still exists. A
                // missing folder is not an error.
                if ( directory.Exists )
                {
                    try
                    {
                        directory.SoftDelete();
                    }
                    catch ( Exception ex )
                    {
                        // we've already deleted our SyncPoint entry, but the SoftDelete failed, suspicious
                        log.Error( "SoftDelete failed for syncPath " + syncPoint.Path + " exMessage=" + ex.Message );
                    }
                }
            }
        }

        /// <summary>
        /// Returns the sync point that owns this local path, could be a shortcut, and outs null when path is not owned by any sync point. Returns false when path isn't under a syncpoint
        /// </summary>
        /// <param name="shortcutOrFolderSyncPath">A full local path</param>
        /// <param name="syncPoint">The sync point, null if there is none</param>
        /// <returns>true if there is a sync point owner of this local path</returns>
        public bool TryGetSyncPointByShortcutOrFolderPath( SyncPath shortcutOrFolderSyncPath, out SyncPoint syncPoint )
        {
            if ( shortcutOrFolderSyncPath == null )
            {
                throw new ArgumentNullException( Resources.AppStrings.ArgumentShortcutOrFolderPathMustNotBeNull );
            }
            // A path inside a sync point but not at its root returns false with null. It is not
            // looked up as a drive shortcut.
            if ( ( syncPoint = this.syncPointSet.GetSyncPointForPath( shortcutOrFolderSyncPath ) ) != null )
            {
                //if we find a sync point mapped exactly where given, return it
                if ( syncPoint.SyncPath == shortcutOrFolderSyncPath )
                {
                    return true;
                }
                //not found and outs null if path is not found as a sync point but something inside a sync point
                syncPoint = null;
                return false;
            }
            //if path is not under a sync point, maybe it is a drive shortcut
            syncPoint = this.serviceLocator.Drive.DriveHandler.GetSyncPointByShortcutPath( shortcutOrFolderSyncPath );
            return syncPoint != null;
        }

        /// <summary>
        /// Given a syncpoint, create a display name for it if its type does not have a standard display name.
        /// Display names won't contain invalid chars to the local file system and are unique per this set of
        /// syncpoints, so they can be used
        /// as names in container folders like the drive.
        /// </summary>
        /// <param name="syncPoint"></param>
        /// <param name="knownSyncPointsByDisplayName"></param>
        /// <returns>A display name for this syncpoint that does not conflict with any other display name from
        /// the existing list and also does not conflict with other syncpoint names that are not special even if they
        /// are not known.</returns>
        public string CreateDisplayName( SyncPoint syncPoint, IReadOnlyDictionary<string, SyncPoint> knownSyncPointsByDisplayName )
        {
            //return base name if we know we don't need to make it unique to syncpointset
            if ( syncPoint.Type.IsSpecialSyncPointType() )
            {
                return syncPoint.DisplayName;
            }
            //Mapped in drive are not a container and will be presented with their local path at all times
            if ( syncPoint.State == SyncPointState.MappedInDrive )
            {
                return syncPoint.SyncPath.OriginalName;
            }
            string baseName = this.serviceLocator.Platform.RemoveInvalidFilenameCharacters( syncPoint.Name );
            Dordalor.Client.Policy companyPolicy;
            // The owner suffix is added only when a company policy is available. Without a session
            // policy, the plain cleaned name is used.
            if ( !syncPoint.IsCurrentUserOwner && this.serviceLocator.Sync.Session.TryGetCompanyPolicy( out companyPolicy ) && companyPolicy.IncludeOwnerInFolderNamePolicy != Rest.IncludeOwnerInFolderNamePolicy.Ignored )
            {
                baseName = this.serviceLocator.Platform.RemoveInvalidFilenameCharacters( baseName + " - " + syncPoint.OwnerFirstName + " " + syncPoint.OwnerLastName );
            }

            string displayName = baseName;
            SyncPoint confilctingSyncPoint;
            // A clash with an entry of the same id is not a clash. This lets a sync point keep the
            // display name it already has.
            bool isUnique = knownSyncPointsByDisplayName.TryGetValue( displayName, out confilctingSyncPoint )
                ? syncPoint.Id == confilctingSyncPoint.Id
                : true;

            if ( !isUnique )
            {
                // The template keeps the id and the counter is appended after it. For example,
                // "Reports" clashes, then "Reports - 7" is tried, then "Reports - 7 2", then
                // "Reports - 7 3".
                string template = string.Format( "{0} - {1}", baseName, syncPoint.Id.Id );
                displayName = template;
                int n = 2;
                while ( knownSyncPointsByDisplayName.TryGetValue( displayName, out confilctingSyncPoint ) )
                {
                    // An entry that already belongs to this same sync point counts as a match, so
                    // an existing display name is kept rather than bumped.
                    if ( syncPoint.Id == confilctingSyncPoint.Id )
                    {
                        break;
                    }
                    displayName = string.Format( "{0} {1}", template, n );
                    n++;
                }
            }
            return displayName;
        }

        /// <summary>
        /// Determines if we can create syncpoints at this location
        /// </summary>
        /// <param name="syncPath">the path in question</param>
        public CanModifySyncPointResult CanCreateSyncDriveSyncPoint( SyncPath syncPath )
        {
            // Exclusion is checked before connectivity, so an excluded path reports Excluded even
            // when offline.
            if ( this.serviceLocator.Exclude.ExclusionSet.Excludes( syncPath, true ) )
            {
                log.WarnFormat( "Can't create drive syncpoint at path {0} because it is configured to be excluded", syncPath );
                return CanModifySyncPointResult.Excluded;
            }

            if ( !this.serviceLocator.Sync.Session.Connected  )
            {
                log.WarnFormat( "Can't create drive syncpoint at path {0} because we're not connected", syncPath );
                return CanModifySyncPointResult.Offline;
            }

            return CanModifySyncPointResult.True;
        }

        /// <summary>
        /// Can we rename an existing syncpoint
        /// </summary>
        /// <param name="oldSyncPath">the old path</param>
        /// <param name="newSyncPath">the new path</param>
        /// <param name="syncPoint">The syncpoint corresponding to the old path</param>
        /// <returns></returns>
        public CanModifySyncPointResult CanRenameSyncDriveSyncPoint(
            SyncPath oldSyncPath, SyncPath newSyncPath, out SyncPoint syncPoint )
        {
            syncPoint = null;
            const string rename = "Can't rename existing drive syncpoint. Old path={0} new Path={1} reason={2}";

            // syncpoints only live directly under the drive syncpoint
            if ( oldSyncPath.ParentSyncPath != newSyncPath.ParentSyncPath )
            {
                log.WarnFormat( rename, oldSyncPath, newSyncPath, "syncpoint is not at top level directory" );
                return CanModifySyncPointResult.ReadOnly;
            }

            // The new path must pass the same exclusion and connection checks as creating a drive
            // sync point. The out value stays null if it fails.
            CanModifySyncPointResult result = this.CanCreateSyncDriveSyncPoint( newSyncPath );
            if ( result != CanModifySyncPointResult.True )
            {
                return result;
            }

            syncPoint = this.serviceLocator.Sync.SyncPointSet.GetSyncPointForPath( oldSyncPath );
            if ( syncPoint == null )
            {
                log.WarnFormat( rename, oldSyncPath, newSyncPath, "could not match the old path to a syncPoint" );
                return CanModifySyncPointResult.NotFound;
            }

            // only owners can rename syncpoints
            if ( !syncPoint.IsCurrentUserOwner )
            {
                log.WarnFormat( rename, oldSyncPath, newSyncPath, "syncpoint is not owned by current user" );
                return CanModifySyncPointResult.ReadOnly;
            }
            if ( !syncPoint.CanWrite )
            {
                log.WarnFormat( rename, oldSyncPath, newSyncPath, "current user doesn't have right to modify syncpoint" );
                return CanModifySyncPointResult.ReadOnly;
            }

            return CanModifySyncPointResult.True;
        }

        /// <summary>
        /// Returns true if we are allowed to perform any type of syncpoint mapping
        /// </summary>
        /// <param name="syncPoint">the syncpoint we're testing for</param>
        public bool IsSyncPointMappingAllowed( SyncPoint syncPoint )
        {
            if ( syncPoint == null )
            {
                throw new ArgumentNullException( Resources.AppStrings.ArgumentSyncPointMustNotBeNull );
            }
            // Only sync points whose mapping type is Local are blocked by the local-mapping
            // setting. Every other type is always allowed.
            return syncPoint.Capabilities.MappingType != Rest.SyncpointMappingType.Local || !this.serviceLocator.Settings.RegistrySettings.DisableLocalSyncPointMapping;
        }

        /// <summary>
        /// Returns true if we're actively submitting any file in a syncpont for upload, including failed uploads
        /// that are marked for retry or files in upload queue critical path.
        /// </summary>
        public bool IsSyncPointUploading( SyncPointId syncPointId, Guid? storageEndpointId = null )
        {
            foreach ( var tf in this.serviceLocator.Hash.Hasher.HashQueue )
            {
                // A file being hashed for a current download does not count as an upload.
                if (!this.serviceLocator.Download.DownloadController.CurrentDownloads.Contains(tf) &&
                    tf.SyncPointId == syncPointId )
                {
                    return true;
                }
            }
            foreach ( var uploadItem in this.serviceLocator.Upload.Uploader.UploadQueue )
            {
                foreach ( var tf in uploadItem.TrackedFiles )
                {
                    if ( tf.SyncPointId == syncPointId )
                    {
                        return true;
                    }
                }
            }
            StorageEndpoint storageEndpoint = null;
            // Without a storage endpoint id, or when it is not found, the check of added files
            // against upload rules is skipped.
            if ( storageEndpointId.HasValue )
            {
                this.serviceLocator.Sync.StorageEndpointSet.TryGetStorageEndpoint( storageEndpointId.Value, out storageEndpoint );
            }

            foreach ( var tf in this.serviceLocator.Cache.SyncDataCache.AllTrackedFilesInSyncPoint( syncPointId ) )
            {
                // A failed upload marked for retry counts as still uploading.
                if ( tf.CantChangeReason.ShouldRetryUpload() && tf.SyncState == SyncState.CantUpload )
                {
                    return true;
                }
                IFileAdapter localFile;
                CantChangeReason? cantReason;
                // can't check other syncstates for CantUpload because they can't be uploaded in normal circumstances
                if ( storageEndpoint != null && tf.SyncState == SyncState.Added && this.serviceLocator.Upload.UploadStrategy.CanUpload( tf, storageEndpoint, out localFile, out cantReason ) != Upload.CanUpload.True )
                {
                    return true;
                }
            }
            return false;
        }

        public SyncPointMigrationStatus CanMigrateSyncPoint( SyncPoint syncPoint )
        {
            // Checks run in a fixed order, and the first failing one decides the status. The cheap
            // checks come before the upload scan and the directory lookup.
            if ( !syncPoint.IsCurrentUserOwner )
            {
                return SyncPointMigrationStatus.UserNotOwner;
            }

            if ( !( syncPoint.Type.IsAny( SyncPointType.Custom, SyncPointType.DordalorDrive ) ) )
            {
                return SyncPointMigrationStatus.SyncPointTypeCannotBeConverted;
            }

            if ( syncPoint.State != SyncPointState.MappedLocally )
            {
                return SyncPointMigrationStatus.InvalidSyncPointState;
            }

            // A sync point with no path skips the drive check. Any drive other than a fixed one
            // blocks migration.
            if ( ( syncPoint.Path != null ) && this.serviceLocator.ExternalMappedDriveChecker.CheckIODriveType( syncPoint.Path ) != DriveTypes.Fixed )
            {
                return SyncPointMigrationStatus.CantConvertExternallyMappedSyncpoint;
            }

            if ( this.CanUnmapSyncPoint( syncPoint ) != CanUnmap.True )
            {
                return SyncPointMigrationStatus.UserNotAllowedToPerformUnmapping;
            }

            if ( this.IsSyncPointUploading( syncPoint.Id, syncPoint.StorageEndpointId ) )
            {
                return SyncPointMigrationStatus.SyncPointUploading;
            }

            if ( !this.serviceLocator.IO.FileSystemAdapter.GetDirectory( syncPoint.SyncPath ).Exists )
            {
                return SyncPointMigrationStatus.SyncPointPathNotExistent;
            }

            // A sync point with a parent id other than its own id reports
            // ParentSyncpointNotMapped.
            if ( (syncPoint.ParentId != null) && (syncPoint.Id != syncPoint.ParentId) )
            {
                return SyncPointMigrationStatus.ParentSyncpointNotMapped;
            }

            return SyncPointMigrationStatus.Success;
        }

        protected static readonly ILog log = LogManager.GetLogger( typeof ( SyncPointStrategy ) );

        /// <summary>
        /// Compared with the folder name's character count, so a 50-character name is accepted and
        /// a 51-character one is rejected.
        /// </summary>
        public const int MAX_SYNCPOINT_NAME_LENGTH = 50;
    }
}
