/*
 * Deletes a local folder tree bottom-up, respecting the exclusion set and retrying failed
 * deletions. DeleteLocalFolder refuses any folder whose drive-type check returns something other
 * than Unknown, then DeleteLocalFolder_Int recurses: it deletes allowed files, descends into
 * subfolders, and removes a folder only once it is empty. Initialize must run first to supply the
 * ServiceLocator, or the first call dereferences a null field. Failures on single items are logged
 * as warnings and never rethrown.
 */
using System;
using System.Linq;
using System.Threading;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.Exclude;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;
using lr = Dordalor.Client.Properties.Resources;

namespace Dordalor.Client.IO
{
    public class IoDeleter : IIoDeleter, IInitializable
    {
        /// <summary>
        /// Attempts per file or folder; with the backoff below, a failing item waits 1+2+4+8+16 =
        /// 31 seconds in total before it is abandoned.
        /// </summary>
        const int DELETE_RETRY_COUNT = 5;

        private static readonly ILog log = LogManager.GetLogger(typeof(IoDeleter));

        private ServiceLocator serviceLocator;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        public void DeleteLocalFolder(SyncPath rootPath)
        {
            var actualDriveType = serviceLocator.ExternalMappedDriveChecker.CheckDriveType(rootPath);
            if (actualDriveType != DriveTypes.Unknown)
            {
                throw new InvalidOperationException(string.Format(lr.DeleteLocalFolder_Can_t_delete_folder_which_is_on_external_network_share__0_, actualDriveType));
            }

            DeleteLocalFolder_Int(rootPath);
        }

        private void DeleteLocalFolder_Int(SyncPath rootPath)
        {
            // When the exclusion set rejects the folder itself, nothing beneath it is touched.
            if (!serviceLocator.Exclude.ExclusionSet.CanDelete(rootPath, out var _))
            {
                return;
            }

            var directoryAdapter = serviceLocator.IO.FileSystemAdapter.GetDirectory(rootPath);
            foreach (var filePath in directoryAdapter.GetFiles())
            {
                var path = new SyncPath(rootPath, filePath);
                if (!serviceLocator.Exclude.ExclusionSet.CanDelete(path, out var _))
                {
                    continue;
                }

                var fileAdapter = serviceLocator.IO.FileSystemAdapter.GetFile(path);
                for (var tryNumber = 0; tryNumber < DELETE_RETRY_COUNT; ++tryNumber)
                {
                    try
                    {
                        fileAdapter.Delete();
                        break;
                    }
                    catch (Exception e)
                    {
                        log.Warn(string.Format(lr.DeleteLocalFolder_failed_to_delete_local_file__0_, path), e);
                    }

                    // Backoff doubles after each failed try: 1, 2, 4, 8, 16 seconds. It also runs
                    // after the last failure, while a success skips it through the break.
                    Thread.Sleep(TimeSpan.FromSeconds(Math.Pow(2, tryNumber)));
                }
            }

            foreach (var path in directoryAdapter.GetDirectories())
            {
                var syncPath = new SyncPath(rootPath, path);
                DeleteLocalFolder_Int(syncPath);
            }

            // Re-lists after the recursion, so excluded or undeletable files and subfolders leave
            // this folder in place instead of forcing its removal.
            if (directoryAdapter.GetFiles().Any() || directoryAdapter.GetDirectories().Any())
            {
                return;
            }

            for (var tryNumber = 0; tryNumber < DELETE_RETRY_COUNT; ++tryNumber)
            {
                try
                {
                    directoryAdapter.Delete();
                    break;
                }
                catch (Exception e)
                {
                    log.Warn(string.Format(lr.DeleteLocalFolder_failed_to_delete_local_folder__0_, rootPath), e);
                }

                Thread.Sleep(TimeSpan.FromSeconds(Math.Pow(2, tryNumber)));
            }
        }
    }
}
