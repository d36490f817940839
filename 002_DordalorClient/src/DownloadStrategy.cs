/*
 * Adds platform steps to the download strategy. Deletion renames a local file with a .synb suffix
 * before deleting it. Downloads are refused for null items and for names that are only white
 * space. Failures on these paths are logged and published as alert messages rather than thrown.
 * The file also declares the exception for a file that was never uploaded.
 */
using System;
using System.IO;
using Dordalor.Client;
using Dordalor.Client.Cache;
using Dordalor.Client.Download;
using Dordalor.Client.IO;
namespace Dordalor.Client
{
    public class DownloadStrategy : Dordalor.Client.Download.DownloadStrategy
    {
        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(DownloadStrategy));

        private const int DELETE_RETRY_LIMIT = 3;

        public const string BACK_FILE_EXTENSION = ".synb";

        /// <summary>
        /// Nothing happens when dest is missing. Otherwise any leftover file at the recycle path is
        /// deleted, with up to DELETE_RETRY_LIMIT attempts. Only once it is gone is dest moved
        /// there, marked Temporary and deleted. If it still exists after three tries, dest stays in
        /// place and an alert names the recycle path. Any exception, including one from a retry, is
        /// caught, logged and alerted the same way.
        /// </summary>
        public override void Delete(SyncPath syncPath, IFileAdapter dest)
        {
            if (dest.Exists)
            {
                SyncPath recyclePath = syncPath.AppendToName(BACK_FILE_EXTENSION);
                IFileAdapter recycleFile = serviceLocator.IO.FileSystemAdapter.GetFile(recyclePath);
                try
                {
                    for (int i = 0; i < DELETE_RETRY_LIMIT && recycleFile.Exists; i++)
                        recycleFile.Delete();

                    if (!recycleFile.Exists)
                    {
                        dest.Move(recycleFile.SyncPath);
                        // The adapter is fetched again for recyclePath, so the attribute change
                        // and the delete act on the moved file.
                        dest = serviceLocator.IO.FileSystemAdapter.GetFile(recyclePath);
                        dest.SetAttributes(FileAttributes.Temporary);
                        dest.Delete();
                    }
                    else
                    {
                        serviceLocator.Download.ErrorLog.WarnFormat("Cannot overwrite the file {0} because it's currently opened by another application.", recyclePath);
                        AlertMessage message = new AlertMessage(
                            AlertType.CantReplaceOldFileVersion,
                            recyclePath.CalculateOriginalPath());
                        serviceLocator.Events.AlertMessage.Publish(message); 
                    }
                }                
                catch (Exception ex)
                {
                    serviceLocator.Download.ErrorLog.Error($"Cannot overwrite the file {recyclePath}, error occurred.", ex);
                    AlertMessage message = new AlertMessage(
                        AlertType.CantReplaceOldFileVersion,
                        recyclePath.CalculateOriginalPath());
                    serviceLocator.Events.AlertMessage.Publish(message); 
                }
            }
        }

        /// <summary>
        /// A null file or a white-space-only name returns False without consulting the base rules,
        /// leaving cantChangeReason null; every other case is decided by the base implementation.
        /// </summary>
        protected override CanDownload CanDownloadInt(TrackedFile fileToBeDownloaded,
                                                      bool isForegroundOrFavoriteDownload,
                                                      Action getFileCallback,
                                                      out CantChangeReason? cantChangeReason)
        {
            if (fileToBeDownloaded == null)
            {
                cantChangeReason = null;
                log.Error("For some reason the file is null. There's no reason to download anything. Nothing happens.");
                return global::Dordalor.Client.Download.CanDownload.False;
            }

            if (fileToBeDownloaded.SyncPath.OriginalName.IsWhiteSpace())
            {
                cantChangeReason = null;

                log.Warn($"Trying to download item w/ white space only in a name {fileToBeDownloaded.SyncPath}, but the filename is not supported. Syncpoint Id: {fileToBeDownloaded.SyncPointId}.");
                AlertMessage message = new AlertMessage(
                    AlertType.FilenameNotSupported,
                    fileToBeDownloaded.SyncPath);
                serviceLocator.Events.AlertMessage.Publish(message);
                return global::Dordalor.Client.Download.CanDownload.False;
            }

            return base.CanDownloadInt(fileToBeDownloaded, isForegroundOrFavoriteDownload, getFileCallback, out cantChangeReason);
        }
    }

    /// <summary>
    /// Thrown for a tracked file with no cloud copy; the message embeds the file's string form.
    /// </summary>
    public class FileNotStoredInCloudException : Exception
    {
        public FileNotStoredInCloudException(TrackedFile trackedFile)
            : base($"Cannot download file {trackedFile} because it has never been uploaded into the cloud.")
        {
        }
    }
}
