/*
 * Represents an open handle on a folder of the virtual drive, or on the drive root when
 * trackedFolder is null. A listing is pushed to an observer: StartDirectoryListing may first move
 * onto a background task when metadata must be loaded, then GetDirectoryListing lazily walks the
 * tracked children. Each child is turned into a readable item, either from an already-open handle
 * or from its tracked record, and sync point links are appended at the root. Enumeration failures
 * become DirectoryListingException through MoveNextWithErrorHandling, and server errors raise an
 * alert whose rate limit is shared by every instance. The other overrides handle delete-on-close,
 * delete-pending checks, rename and attribute updates on the trackedFolder field, which the cache
 * replaces by reference.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.MetaData;
using Dordalor.Client.Resources;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Drive
{
	public class OpenDirectory : OpenItem, IOpenDirectory
	{
		private static readonly ILog log = LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );
		/// <summary>
		/// Minimum gap between two server-error alerts, measured against the static timestamp
		/// below, so it applies across all instances.
		/// </summary>
		private static readonly TimeSpan CANT_LIST_DIRECTORY_ALERT_DELAY = TimeSpan.FromMinutes( 2 );

		/// <summary>
		/// Shell windows are first checked 10 seconds after enumeration starts, then at most once
		/// per CHECK_EXPLORER_OPEN_INTERVAL while items keep coming.
		/// </summary>
		public static readonly TimeSpan CHECK_EXPLORER_OPEN_DELAY = TimeSpan.FromSeconds( 10 );
		public static readonly TimeSpan CHECK_EXPLORER_OPEN_INTERVAL = TimeSpan.FromSeconds( 1 );

		private static readonly object alertLastTimeSync = new object();
		/// <summary>
		/// Guarded by alertLastTimeSync; starting at MinValue lets the first server-error alert
		/// publish at once.
		/// </summary>
		private static DateTime cantListDirectoryContentsAlertLastTime = DateTime.MinValue;

		private readonly IFileSystemDriverStructAdapter fileSystemDriverStructAdapter;

		/// <summary>
		/// Null stands for the drive root; not readonly because TryRefresh and DeleteFolder replace
		/// it through ref.
		/// </summary>
		protected TrackedFolder trackedFolder;

		public OpenDirectory( IFileSystemDriverStructAdapter fileSystemDriverStructAdapter, ServiceLocator serviceLocator, TrackedFolder trackedFolder )
			: base( serviceLocator )
		{
			this.fileSystemDriverStructAdapter = fileSystemDriverStructAdapter;
			this.trackedFolder = trackedFolder;
		}

		protected override TrackedItem TrackedItem { get { return trackedFolder; } }
		protected override bool TryRefresh()
		{
			return serviceLocator.Cache.SyncDataCache.TryRefresh( ref trackedFolder );
		}

		protected override bool TryRefresh( ISyncDataCacheModifier syncDataCacheModifier )
		{
			return syncDataCacheModifier.TryRefresh( ref trackedFolder );
		}

		public override long FileId
		{
			// The root, which has no tracked record, reports long.MaxValue.
			get { return trackedFolder?.FileSystemFileId ?? long.MaxValue; }
		}

		public IReadableFileSystemItem ConstructSelfFileSystemItem( string name )
		{
			if( trackedFolder == null )
			{
				return new RootDirectoryReadableFileSystemItem( serviceLocator.Drive.DriveHandler.SyncPath.CalculateOriginalPath(), name );
			}
			// A non-root folder must resolve to an upload sync point; the immediate sync point
			// looked up next only supplies the Shared flag, which defaults to false when none is
			// found.
			SyncPoint syncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPathForUploadAndSubmit( trackedFolder.SyncPath );
			if( syncPoint == null )
			{
				throw new DriveHandler.NoSyncPointException( string.Format( Strings.Cannot_get_file_info__sync_point_not_found_for_folder_, trackedFolder ) );
			}

			var sharedSyncPoint = serviceLocator.Sync.SyncPointSet.GetImmediateSyncPointForPath( trackedFolder.SyncPath );

			return new FolderReadableFileSystemItem( syncPoint, trackedFolder, sharedSyncPoint?.Shared ?? false, lastWriteTimeUtcOverride, creationTimeUtcOverride, lastAccessTimeUtcOverride, changeTimeUtcOverride, fileAttributesOverride, name );
		}

		/// <summary>
		/// The observer gets OnNext for each item and then OnCompleted or OnError, but nothing
		/// further once cancellation is seen. A failed synchronous refresh throws IOException to
		/// the caller instead of going to the observer.
		/// </summary>
		public void StartDirectoryListing( IFileSystemRequestInfo fileSystemRequestInfo, FilterByFilenameDelegate filterByFilename, int? processId, CancellationToken cancellationToken, IObserver<IReadableFileSystemItem> directoryListingObserver )
		{
			if( trackedFolder == null ) //Root directory
			{
				StartDirectoryListingInTask();
				return;
			}

			if( !TryRefresh() )
			{
				throw new IOException( Strings.Cannot_refresh_folder );
			}

			// The folder is refreshed here only to read its recovery reason. When metadata must be
			// loaded, listing moves to a thread-pool task that refreshes again, and this method
			// returns before any item is produced.
			if( MetaDataRecoveryReasonEx.ShouldLoadMetadataWhenFolderListed( trackedFolder.MetaDataRecoveryReason ) )
			{
				// The OnlyOnFaulted continuation passes to the observer any exception that escapes
				// the task body, such as one thrown by TryRefresh.
				Task.Run( () =>
				{
					if( !TryRefresh() )
					{
						directoryListingObserver.OnError( new IOException( Strings.Cannot_refresh_folder ) );
						return;
					}
					StartDirectoryListingInTask();
				} )
							   .ContinueWith( t => directoryListingObserver.OnError( t.Exception ), TaskContinuationOptions.OnlyOnFaulted );
				return;
			}
			StartDirectoryListingInTask();
			return;

			// Runs on whichever thread calls it: the caller's thread on the direct paths, the pool
			// thread on the metadata path.
			void StartDirectoryListingInTask()
			{
				if( cancellationToken.IsCancellationRequested )
				{
					return;
				}
				try
				{
					foreach( IReadableFileSystemItem readableFileSystemItem in GetDirectoryListing( fileSystemRequestInfo, filterByFilename, processId ) )
					{
						// Cancellation is checked between items and ends the listing without
						// OnCompleted.
						if( cancellationToken.IsCancellationRequested )
						{
							return;
						}
						directoryListingObserver.OnNext( readableFileSystemItem );
					}
					directoryListingObserver.OnCompleted();
				}
				catch( Exception listDirectoryException )
				{
					// DirectoryListingException from the enumerator also ends here; items already
					// passed to OnNext stay delivered.
					directoryListingObserver.OnError( listDirectoryException );
				}
			}
		}

		/// <summary>
		/// Iterator method: nothing runs until the first MoveNext, so the deadline below counts
		/// from when enumeration begins.
		/// </summary>
		private IEnumerable<IReadableFileSystemItem> GetDirectoryListing( IFileSystemRequestInfo fileSystemRequestInfo, FilterByFilenameDelegate filterByFilename, int? processId )
		{
			DateTime nextCheckExplorerViewingWindows = serviceLocator.GetUtcNow() + CHECK_EXPLORER_OPEN_DELAY;

			IEnumerable<SyncPointLink> syncPointLinks;
			IEnumerable<TrackedItem> trackedItems;
			if( trackedFolder == null ) //Root directory
			{
				// Only the root listing produces sync point links; other folders use an empty
				// sequence.
				trackedItems = serviceLocator.Drive.DriveHandler.ListRootDirectory( out syncPointLinks );
			}
			else
			{
				try
				{
					trackedItems = serviceLocator.Drive.DriveHandler.ListDirectory( trackedFolder, processId );
				}
				catch( DriveHandler.DisconnectedException )
				{
					// A disconnected drive lists as empty rather than failing.
					trackedItems = Enumerable.Empty<TrackedItem>();
				}
				syncPointLinks = Enumerable.Empty<SyncPointLink>();
			}

			using( IEnumerator<TrackedItem> trackedItemsEnumerator = trackedItems.GetEnumerator() )
			{
				// MoveNext sits outside the per-item try, so its translated exceptions stop the
				// whole listing instead of skipping one item.
				while( MoveNextWithErrorHandling( trackedItemsEnumerator ) )
				{
					TrackedItem trackedItem = null;
					IReadableFileSystemItem readableFileSystemItem = null;
					try
					{
						if( trackedFolder != null ) //Because we don't watch directory changes in the case of root folder
						{
							var now = serviceLocator.GetUtcNow();
							if( nextCheckExplorerViewingWindows <= now )
							{
								try
								{
									// A missing shell window aborts the whole listing, because the
									// catch filter below lets DirectoryListingException through.
									serviceLocator.Drive.ShellWatcher.EnsureOpenWindows( fileSystemRequestInfo.ProcessId, trackedFolder.SyncPath );
								}
								catch( NoShellWindowException ex )
								{
									throw new DirectoryListingException( DirectoryListingResult.UnexpectedNetworkError, ex.Message, ex );
								}

								// Example: if enumeration started at t and this check ran at
								// t+10.4s, the next check is due at t+11.4s.
								nextCheckExplorerViewingWindows = now + CHECK_EXPLORER_OPEN_INTERVAL;
							}
						}

						trackedItem = trackedItemsEnumerator.Current;
						// Rejected names yield nothing and skip the sync point and handle lookups.
						if( filterByFilename( trackedItem.SyncPath.OriginalName ) )
						{
							SyncPoint trackedItemSyncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPathForUploadAndSubmit( trackedItem.SyncPath );
							IOpenItem openItem;
							// An open handle is asked for its own information instead of
							// rebuilding it from the record; WaitAndThrow blocks this enumeration
							// until it answers.
							if( fileSystemDriverStructAdapter.TryGetOpenItem( trackedItem.FileSystemFileId, out openItem ) )
							{
								Result<QueryInformationResult, IReadableFileSystemItem> result = openItem.QueryInformation().WaitAndThrow();
								readableFileSystemItem = result.Data;
							}
							else
							{
								var trackedFile = trackedItem as TrackedFile;
								var trackedSubFolder = trackedItem as TrackedFolder;
								if( trackedFile != null )
								{
									bool supportsThumbnail = serviceLocator.Drive.ThumbnailsStrategy.SupportsThumbnail( trackedFile );
									readableFileSystemItem = new FileReadableFileSystemItem( trackedItemSyncPoint, trackedFile, supportsThumbnail );
								}
								else if( trackedSubFolder != null )
								{
									var sharedSyncPoint = serviceLocator.Sync.SyncPointSet.GetImmediateSyncPointForPath( trackedSubFolder.SyncPath );

									readableFileSystemItem = new FolderReadableFileSystemItem( trackedItemSyncPoint, trackedSubFolder, sharedSyncPoint?.Shared ?? false );
								}
								else
								{
									// Records of any other type are only logged and produce no
									// item.
									log.Warn( string.Format( Strings.Tracked_item_object_of_type__0__has_been_found_but_it_is_neither_a_tracked_file_nor_a_tracked_folder, trackedItem.GetType(), trackedItem ) );
								}
							}
						}
					}
					catch( Exception ex ) when( !( ex is DirectoryListingException ) )
					{
						// trackedItem is still null if reading Current failed, hence the fallback
						// text; the item is skipped and listing continues.
						string trackedItemString = trackedItem?.ToString() ?? Strings.Unknown;
						log.Error( Strings.Error_constructing_tracked_item_data__trackedItem____Continuing_processing_other_items_ + trackedItemString + Strings.___, ex );
					}
					// Yield happens outside the try because C# does not allow yield return inside
					// a try block that has a catch.
					if( readableFileSystemItem != null ) yield return readableFileSystemItem;
				}
			}
			foreach( SyncPointLink syncPointLink in syncPointLinks )
			{
				// A link whose sync point path is excluded, or whose name fails the filter, is
				// skipped; a null path skips only the exclusion check.
				if( ( syncPointLink.SyncPoint.Path != null && serviceLocator.Exclude.ExclusionSet.Excludes( new SyncPath( syncPointLink.SyncPoint.Path ), isDirectory: true ) )
						|| !filterByFilename( syncPointLink.SyncPath.OriginalName ) )
				{
					continue;
				}
				SyncPointLinkReadableFileSystemItem readableFileSystemItem;
				try
				{
					readableFileSystemItem = new SyncPointLinkReadableFileSystemItem( serviceLocator, syncPointLink );
				}
				catch( Exception ex ) when( !( ex is DirectoryListingException ) )
				{
					log.Error( string.Format( Strings.Error_constructing_tracked_item_data__syncPointLink___, syncPointLink ), ex );
					readableFileSystemItem = null;
				}
				if( readableFileSystemItem != null ) yield return readableFileSystemItem;
			}
		}

		/// <summary>
		/// Maps the three recovery failures to DirectoryListingException; any other exception
		/// passes through unchanged to the observer's OnError.
		/// </summary>
		private bool MoveNextWithErrorHandling( IEnumerator<TrackedItem> enumerator )
		{
			try
			{
				return enumerator.MoveNext();
			}
			catch( ConnectionErrorOnMetaDataRecoveryException )
			{
				throw new DirectoryListingException( DirectoryListingResult.BadNetworkPath );
			}
			catch( SyncPointNotMappedException )
			{
				throw new DirectoryListingException( DirectoryListingResult.BadNetworkPath );
			}
			catch( ServerErrorOnMetaDataRecoveryException ex )
			{
				PublishListingNotificationDueToServerError();

				throw new DirectoryListingException( DirectoryListingResult.UnexpectedNetworkError, Strings.Directory_listing_stopped_due_to_server_error, ex );
			}
		}

		private void PublishListingNotificationDueToServerError()
		{
			DateTime now = serviceLocator.GetUtcNow();
			lock( alertLastTimeSync )
			{
				// Example: after an alert at t, an error at t+90s publishes nothing, while one at
				// t+121s publishes and resets the timestamp.
				if( now - cantListDirectoryContentsAlertLastTime > CANT_LIST_DIRECTORY_ALERT_DELAY )
				{
					cantListDirectoryContentsAlertLastTime = now;
					serviceLocator.Events.AlertMessage.Publish( new AlertMessage( AlertType.DriveCantListDirectoryContentsDueToServerError ) );
				}
			}
		}
		/// <summary>
		/// Only acts when delete-on-close is set, translating drive errors into NTSTATUS values for
		/// the file system.
		/// </summary>
		protected override void Dispose( ISyncDataCacheModifier syncDataCacheModifier )
		{
			if( DeleteOnClose )
			{
				try
				{
					serviceLocator.Drive.DriveHandler.DeleteFolder( ref trackedFolder );
				}
				catch( DriveHandler.ReadOnlyException )
				{
					throw new FileSystemException( Interop.NTSTATUS.AccessDenied, string.Format( Strings.Failed_to_delete_file__0_it_is_read_only_, trackedFolder ) );
				}
				catch( DriveHandler.DirectoryNotEmpty )
				{
					throw new FileSystemException( Interop.NTSTATUS.DirectoryNotEmpty, string.Format( Strings.Failed_to_delete_directory__0__it_is_not_empty_, trackedFolder ) );
				}
			}
		}
		protected override Task Dispose_Invalid()
		{
			return Task.CompletedTask;
		}


		/// <summary>
		/// Only setting delete-pending on a non-root folder is checked here. The sync root is
		/// refused, as is a folder holding any visible file not excluded from file system events or
		/// any visible subfolder. All other cases go to the base.
		/// </summary>
		public override async Task<SetAttributesResult> SetDeletePending( bool deletePending )
		{
			if( deletePending && trackedFolder != null )
			{
				if( trackedFolder.ParentId == null ) //Sync root
				{
					return SetAttributesResult.AccessDenied;
				}
				if( serviceLocator.Cache.SyncDataCache.GetFilesInFolder( trackedFolder.Id ).Where( file => !serviceLocator.Exclude.ExclusionSet.IsExcludedFromFilesystemEvents( file.SyncPath ) ).Any( file => serviceLocator.Drive.DriveHandler.IsItemVisibleToFileSystem( file ) ) )
				{
					return SetAttributesResult.DirectoryNotEmpty;
				}
				if( serviceLocator.Cache.SyncDataCache.GetSubDirectoriesInFolder( trackedFolder.Id ).Any( folder => serviceLocator.Drive.DriveHandler.IsItemVisibleToFileSystem( folder ) ) )
				{
					return SetAttributesResult.DirectoryNotEmpty;
				}
			}
			return await base.SetDeletePending( deletePending );
		}
		/// <summary>
		/// Only a folder can be replaced by a folder rename; returning false leaves other item
		/// types to the caller.
		/// </summary>
		protected override bool Rename_Replace( ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedItem itemToReplace )
		{
			var itemToReplaceDir = itemToReplace as TrackedFolder;
			if( itemToReplaceDir != null )
			{
				serviceLocator.Drive.DriveHandler.DeleteFolder( ref itemToReplaceDir );
				return true;
			}
			return false;
		}

		protected override SetAttributesResult Rename_Int( ISyncDataCacheModifier syncDataCacheModifier, SyncPath destinationSyncPath, uint flags, bool replaceIfExists )
		{
			// The refresh result is ignored, so the move proceeds with whatever record
			// trackedFolder holds afterwards.
			syncDataCacheModifier.TryRefresh( ref trackedFolder );
			log.InfoFormat( Strings.Renaming_directory__trackedFolder__trackedFolder_SyncPath__to__destinationSyncPath__destinationSyncPath_, trackedFolder.SyncPath, destinationSyncPath );
			serviceLocator.MoveRename.MoveRenamer.MoveFolder( syncDataCacheModifier, trackedFolder, destinationSyncPath );
			return SetAttributesResult.Success;
		}

		protected override SetAttributesResult CanDelete()
		{
			if( trackedFolder == null ) //Opened Root?
			{
				return SetAttributesResult.AccessDenied;
			}

			if( !serviceLocator.Drive.DriveHandler.CanDeleteDirectory( trackedFolder.SyncPath ) )
			{
				return SetAttributesResult.AccessDenied;
			}

			return SetAttributesResult.Success;
		}

		protected override SetAttributesResult SetAttributes( ISyncDataCacheModifier syncDataCacheModifier, DateTime? creationTimeUtc, DateTime? lastAccessTimeUtc, DateTime? lastWriteTimeUtc, DateTime? changeTimeUtc, FileAttributes? fileAttributes )
		{
			// On a null value this stays null, leaving attributes unchanged below.
			fileAttributes &= ~FileAttributes.Normal; //FsInfoTool sets FileAttributes.Normal, so when it applies other settings as well, it fails. We ignore the flag in this case.

			// Each null argument keeps the folder's current value; Set builds a new record, which
			// UpdateRecord then stores and returns.
			trackedFolder = trackedFolder.Set( lastWriteTimeUtc: lastWriteTimeUtc ?? trackedFolder.LastWriteTimeUtc, attributes: fileAttributes.HasValue ? ItemFileAttributesEx.AsItemFileAttributes( fileAttributes.Value ) : trackedFolder.Attributes, creationTimeUtc: creationTimeUtc ?? trackedFolder.CreationTimeUtc, lastAccessTimeUtc: lastAccessTimeUtc ?? trackedFolder.LastAccessTimeUtc, changeTimeUtc: changeTimeUtc ?? trackedFolder.ChangeTimeUtc );

			trackedFolder = syncDataCacheModifier.UpdateRecord( trackedFolder );
			return SetAttributesResult.Success;
		}

		/// <summary>
		/// Dereferences trackedFolder, so it serves non-root folders; it matches the non-root
		/// branch of ConstructSelfFileSystemItem but takes the sync point as a parameter and passes
		/// no name.
		/// </summary>
		protected override ReadableFileSystemItem ConstructReadableFileSystemItem( SyncPoint uploadSyncPoint )
		{
			var sharedSyncPoint = serviceLocator.Sync.SyncPointSet.GetImmediateSyncPointForPath( trackedFolder.SyncPath );
			return new FolderReadableFileSystemItem( uploadSyncPoint, trackedFolder, sharedSyncPoint?.Shared ?? false, lastWriteTimeUtcOverride, creationTimeUtcOverride, lastAccessTimeUtcOverride, changeTimeUtcOverride, fileAttributesOverride );
		}
	}
}
