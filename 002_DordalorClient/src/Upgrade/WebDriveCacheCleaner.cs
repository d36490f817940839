/*
 * Deletes a disposed WebDrive cache folder, recorded in registry settings, once it has gone 56
 * days without being written. Start, called after Initialize, returns if no path is recorded;
 * otherwise it queues ScheduleCleanup on a new fiber. ScheduleCleanup works out how much of the 56
 * days remains from the folder's last write time and schedules DeleteCacheFolder on a second
 * fiber. DeleteCacheFolder removes the folder and then clears the registry path so later starts
 * skip the work.
 */
using log4net;
using Retlang.Fibers;
using Dordalor.Client.Startup;
using System;

namespace Dordalor.Client.Upgrade
{
    public class WebDriveCacheCleaner : IInitializable, IStartable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(WebDriveCacheCleaner));

        /// <summary>
        /// Age is measured from the folder's last write time, not its creation time.
        /// </summary>
        private static readonly TimeSpan cacheExpirationTime = TimeSpan.FromDays(56.0);

        private ServiceLocator serviceLocator;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        public void Start()
        {
            // Checking here avoids creating a fiber when there is nothing to clean;
            // ScheduleCleanup reads the path again when it runs on the fiber.
            if(string.IsNullOrEmpty(this.serviceLocator.Settings.RegistrySettings.DisposedWebDriveCacheFolderPath))
            {
                return;
            }

            IFiber scheduleFiber = this.serviceLocator.Threading.CreateNewFiber(this);
            scheduleFiber.Enqueue(() => this.ScheduleCleanup(scheduleFiber));
        }

        private void ScheduleCleanup(IFiber scheduleFiber)
        {
            try
            {
                var disposedFolderPath = this.serviceLocator.Settings.RegistrySettings.DisposedWebDriveCacheFolderPath;
                if(string.IsNullOrEmpty(disposedFolderPath))
                {
                    return;
                }

                var disposedDirectoryAdapter = this.serviceLocator.IO.FileSystemAdapter.GetDirectory(new Client.Cache.SyncPath(disposedFolderPath));
                if(!disposedDirectoryAdapter.Exists)
                {
                    return;
                }

                // Example: last written 50 days ago gives 56 − 50 = 6 days; last written 60 days
                // ago gives −4 days, which is clamped to zero below so deletion runs at once.
                var timeForDeletion = WebDriveCacheCleaner.cacheExpirationTime - (this.serviceLocator.GetUtcNow() - disposedDirectoryAdapter.LastWriteTimeUtc);
                if(timeForDeletion < TimeSpan.Zero)
                {
                    timeForDeletion = TimeSpan.Zero;
                }

                var deleteFiber = this.serviceLocator.Threading.CreateNewFiber(this);
                try
                {
                    deleteFiber.Schedule(() => this.DeleteCacheFolder(deleteFiber, disposedDirectoryAdapter), timeForDeletion);
                    log.Debug($"Scheduling deletion of less recently used WebDrive cache directory - {disposedFolderPath}, in {timeForDeletion}.");
                }
                catch(ArgumentOutOfRangeException ex)
                {
                    log.Debug(ex.Message);
                    return;
                }
            }
            finally
            {
                // The schedule fiber serves only this one call, so it is disposed on every path,
                // early returns included.
                scheduleFiber.Dispose();
            }
        }

        private void DeleteCacheFolder(IFiber fiber, Client.IO.IDirectoryAdapter directory)
        {
            try
            {
                if(directory.Exists)
                {
                    directory.RecursiveDelete();
                }

                // The path is cleared only after deletion succeeds or the folder is already gone.
                // If RecursiveDelete throws, the path stays set and the next Start schedules the
                // cleanup again.
                this.serviceLocator.Settings.RegistrySettings.DisposedWebDriveCacheFolderPath = null;
                log.Info($@"Successfully deleted WebDrive cache folder - {directory.SyncPath}");
            }
            catch(Exception exception)
            {
                log.Warn(exception.Message);
            }
            finally
            {
                // This fiber was created for this deletion alone.
                fiber.Dispose();
            }
        }
    }
}
