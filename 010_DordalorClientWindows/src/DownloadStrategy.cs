/*
 * Adapts the shared download strategy to Windows in two places: removing an existing local file,
 * and refusing downloads Windows cannot store. Delete never removes the file in place. It clears
 * any leftover sibling whose name ends in .synb, renames the target to that name, then deletes the
 * renamed copy, and it publishes an alert when a step fails. CanDownloadInt turns away a missing
 * file and all-space names before passing every other case to the base check.
 */
using System;
using Dordalor.Client.Cache;
using Dordalor.Client.Download;
using Dordalor.Client.Interop;
using Dordalor.Client.IO;
using Retlang.Core;
using log4net;

namespace Dordalor.Client.Windows
{
    public class DownloadStrategy : Client.Download.DownloadStrategy
    {
        private static ILog log = LogManager.GetLogger(typeof(DownloadStrategy));

        public const string BACK_FILE_EXTENSION = ".synb";
        /// <summary>
        /// Upper bound on attempts to remove a leftover backup before Delete stops and raises an
        /// alert instead.
        /// </summary>
        private const int DELETE_RETRY_LIMIT = 3;

        public override void Delete(SyncPath syncPath, IFileAdapter dest)
        {
            if (dest.Exists)
            {
                
                // The backup name is the synced name with .synb appended, beside the original. A
                // copy left behind by an earlier Delete that failed part-way is what the loop
                // below clears.
                var back = syncPath.AppendToName(BACK_FILE_EXTENSION);
                var backupFile = serviceLocator.IO.FileSystemAdapter.GetFile(back);

                try
                {
                    // At most three attempts. The loop exits as soon as the backup is reported
                    // gone, so a missing backup costs no attempt.
                    for (var i = 0; i < DELETE_RETRY_LIMIT  && backupFile.Exists; i ++)
                    {
                        backupFile.Delete();
                    }

                    if(!backupFile.Exists)
                    {
                        // Renaming first frees the original name even if the final delete throws.
                        // Any .synb copy left behind is cleared by the loop above on the next
                        // Delete for that path.
                        dest.Move(backupFile.Path);
                        // dest is fetched again for the backup path so that the attribute change
                        // and the delete act on the moved file.
                        dest = serviceLocator.IO.FileSystemAdapter.GetFile(back);
                        dest.SetAttributes(System.IO.FileAttributes.Temporary);
                        dest.Delete();    
                    }    
                    else
                    {
                        // Reached when the backup survives all three attempts; the target stays at
                        // its original name.
                        serviceLocator.Download.ErrorLog.WarnFormat("Can not delete old file version: {0}. May be the file is locked by some application.", back);
                        var alertMessage = new AlertMessage(AlertType.FILE_COULD_NOT_BE_DELETED_PERMISSION_DENIED_BY_USER, back.CalculateOriginalPath());
                        serviceLocator.Events.AlertMessage.Publish(alertMessage);
                    }
                }
                catch (Exception ex)
                {
                    serviceLocator.Download.ErrorLog.Error(string.Format("Could not replace old file version with downloaded version. Old file: {0}", back), ex);
                    var alertMessage = new AlertMessage(AlertType.FILE_COULD_NOT_BE_DELETED_PERMISSION_DENIED_BY_USER, back.CalculateOriginalPath());
                    serviceLocator.Events.AlertMessage.Publish(alertMessage);
                }
            }
        }

        /// <summary>
        /// Every path must assign cantChangeReason. The two local rejections set it to null and
        /// return NonRecoverableError instead of a recoverable result.
        /// </summary>
        protected override CanDownload CanDownloadInt(TrackedFile fileToBeDownloaded, bool isForegroundOrFavoriteDownload, Action getFileCallback, out CantChangeReason? cantChangeReason)
        {
            if (fileToBeDownloaded == null)
            {
                cantChangeReason = null;
                log.Error("The file required for downloading is not provided.");
                return CanDownload.NonRecoverableError;
            }

            //Windows does not allow file names that are only spaces
            if (fileToBeDownloaded.SyncPath.OriginalName.IsWhiteSpace())
            {
                cantChangeReason = null;
                var errorMsg = string.Format("Can not download a file into {0} in Syncpoint {1} because Windows doesn't support filenames that are all spaces.", fileToBeDownloaded.SyncPath, fileToBeDownloaded.SyncPointId);
                log.Warn(errorMsg);

                var alertMessage = new AlertMessage(AlertType.ERROR_DOWNLOADING_FILE_WITHSPACES_CAN_NOT_BE_DOWNLOADED, fileToBeDownloaded.SyncPath);
                serviceLocator.Events.AlertMessage.Publish(alertMessage);
                
                return CanDownload.NonRecoverableError;
            }
            
            return base.CanDownloadInt(fileToBeDownloaded, isForegroundOrFavoriteDownload, getFileCallback, out cantChangeReason);
        }
    }
}
