/*
 * Keeps shared-folder icons in step with sync state. It listens to sync, file system and
 * application events on its own fiber, and for each affected folder asks the provider for the
 * right setter, then sets or clears the icon. A folder gets the icon when the event or sync point
 * reports it as shared and loses it otherwise; deletion, unmapping, machine unlinking and
 * application exit only clear. Initialize must be called once before any of this works, and it
 * also initializes the provider. The Exiting handler runs on whatever thread raises that event,
 * not on the fiber.
 */
using log4net;
using Retlang.Fibers;
using System;
using System.Linq;
using Dordalor.Client.Cache;
using Dordalor.Client.OS;
using Dordalor.Client.Sync;
using static Dordalor.Client.Drive.Interop.NativeMethods;

namespace Dordalor.Client.Shell
{
    public class SharedFolderIconManager
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(SharedFolderIconManager));

        public SharedFolderIconManager(IFolderIconSetterProvider folderIconSetterProvider)
        {
            this.folderIconSetterProvider = folderIconSetterProvider;
        }

        /// <summary>
        /// The parameterless constructor uses the default provider, whose setters exist only after
        /// Initialize runs.
        /// </summary>
        public SharedFolderIconManager() : this(new FolderIconSetterProvider())
        {

        }

        public void Initialize(ServiceLocator serviceLocator)
        {
            fiber = serviceLocator.Threading.CreateNewFiber(this);
            this.serviceLocator = serviceLocator;
            folderIconSetterProvider.Initialize(this.serviceLocator);

            this.serviceLocator.Application.Exiting += (s, e) =>
            {
                UnsetAllLocalSyncpointsCustomIcon();
            };
            this.serviceLocator.Events.MachineUnlinked.Subscribe(fiber, _ =>
            {
                UnsetAllLocalSyncpointsCustomIcon();
            });
            this.serviceLocator.OS.FileSystemItemStateChanged.Subscribe(fiber, HandleItemStateChanged);
            this.serviceLocator.Sync.SyncPointsReady.Subscribe(fiber, HandleSyncPointsReady);
            this.serviceLocator.Sync.SyncPointMapped.Subscribe(fiber, sp =>
            {
                UpdateIcon(sp, sp.SyncPath, sp.Shared);
            });

            this.serviceLocator.Sync.SyncPointDeleted.Subscribe(fiber,
                deleteMessage =>
                {
                    UnsetLocalFolderCustomIcon(deleteMessage.OriginalSyncPoint, deleteMessage.SyncPath);
                });

            this.serviceLocator.Sync.SyncPointUnMapped.Subscribe(fiber, unmapMessage =>
            {
                UnsetLocalFolderCustomIcon(unmapMessage.OriginalSyncPoint, unmapMessage.SyncPath);
            });
        }

        /// <summary>
        /// Applies the current shared flag to the root folder of every mapped or implicitly mapped
        /// sync point; ForEach runs over the ToList copy, not over the live set.
        /// </summary>
        private void HandleSyncPointsReady(object obj)
        {
            serviceLocator.Sync.SyncPointSet
                .Where(sp => sp.State.IsMappedOrImplicitlyMapped())
                .ToList()
                .ForEach(sp => UpdateIcon(sp, sp.SyncPath, sp.Shared));
        }

        private void HandleItemStateChanged(FileSystemItemStateChangedEventArgs args)
        {
            // Only folders are handled, and a folder that is still synchronizing is skipped.
            if (!args.FileSystemState.HasFlag(FileSystemItemState.Folder) || args.FileSystemState.HasFlag(FileSystemItemState.Synchronizing))
            {
                return;
            }

            SyncPath iniFileSyncPath = args.SyncPath.Append(INI_FILENAME);
            // The sync point is looked up from the desktop.ini path inside the folder; a path
            // outside any sync point yields null and nothing changes.
            SyncPoint syncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPath(iniFileSyncPath);
            if (syncPoint == null)
            {
                return;
            }

            UpdateIcon(syncPoint, args.SyncPath, args.FileSystemState.HasFlag(FileSystemItemState.Shared));
        }

        private void UpdateIcon(SyncPoint syncPoint, SyncPath folderSyncPath, bool isShared)
        {
            // Any exception from a setter is logged as a warning and swallowed, so one failing
            // folder does not stop the callers that loop over many sync points.
            try
            {
                var setter = folderIconSetterProvider.Get(syncPoint, folderSyncPath);
                if (isShared)
                {
                    setter.SetIcon(syncPoint, folderSyncPath);
                }
                else
                {
                    setter.UnsetCustomIcon(syncPoint, folderSyncPath);
                }
            }
            catch (Exception e)
            {
                log.Warn($@"SharedFolderIconManager failed to update icon for folder {folderSyncPath}. {e.Message}");
            }
        }

        private void UnsetLocalFolderCustomIcon(SyncPoint syncPoint, SyncPath folderSyncPath)
        {
            // Only local sync points are cleared here; for any other state, or a null path,
            // nothing happens.
            if (syncPoint.State.IsLocal() && folderSyncPath != null)
            {
                try
                {
                    // Remove custom icon for local folder
                    var setter = folderIconSetterProvider.Get(syncPoint, folderSyncPath);
                    setter.UnsetCustomIcon(syncPoint, folderSyncPath);
                }
                catch (Exception e)
                {
                    log.Warn($@"SharedFolderIconManager failed to unset folder {folderSyncPath} custom icon. {e.Message}");
                }
            }
        }

        private void UnsetAllLocalSyncpointsCustomIcon()
        {
            try
            {
                // The Shared filter here and the local check in UnsetLocalFolderCustomIcon
                // together limit exit and unlink clean-up to shared local sync points.
                serviceLocator.Sync.SyncPointSet
                    .Where(sp => sp.Shared)
                    .ToList()
                    .ForEach(syncPoint => UnsetLocalFolderCustomIcon(syncPoint, syncPoint.SyncPath));
            }
            catch (InvalidOperationException e)
            {
                //This exception is risen if set changed during enumeration. - can be safely ignored
                log.Warn("SharedFolderIconManager.UnsetAllLocalSyncpointsCustomIcon threw an exception " + e.Message);
            }
        }

        /// <summary>
        /// SHARED_FOLDER_ICON is not read in this class; INI_FILENAME names the desktop.ini that the
        /// folder icon setters write.
        /// </summary>
        public const string SHARED_FOLDER_ICON = "SharedFolder.ico";
        public const string INI_FILENAME = "desktop.ini";

        private readonly IFolderIconSetterProvider folderIconSetterProvider;
        private IFiber fiber;
        private ServiceLocator serviceLocator;
    }
}
