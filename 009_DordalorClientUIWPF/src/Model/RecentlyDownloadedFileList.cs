/*
 * Keeps a bindable list of downloaded files, newest first, updated from download, file-delete and
 * sync-point-delete events handled on the locator's fiber. When the list has no entries, it holds
 * one placeholder item whose name is the empty-list message and whose path is empty. A download
 * clears that placeholder, and deletions put it back once the last real entry is gone.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using Dordalor.Client.Service;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.Helpers;
using Dordalor.Client.UI.WPF.Resources;

namespace Dordalor.Client.UI.WPF.Model
{
    /// <summary>
    /// Provides a list of the most recently downloaded files
    /// </summary>
    public class RecentlyDownloadedFileList : IRecentlyDownloadedFileList
    {
        public ObservableCollection<ExtendedDownloadedFile> DownloadedFiles { get { return downloadedFiles; } }
        /// <summary>
        /// Downloads trim the oldest entries from the end before inserting, so they never push the
        /// count past this limit.
        /// </summary>
        private const int MAX_LENGTH = 10;

        private readonly UILocator uiLocator;
        private readonly ObservableCollection<ExtendedDownloadedFile> downloadedFiles = new ObservableCollection<ExtendedDownloadedFile>();

        public RecentlyDownloadedFileList(UILocator uiLocator)
        {
            this.uiLocator = uiLocator;

            // The placeholder is added before the subscriptions, so a bound view shows the
            // empty-list message from the start.
            InsertEmptyItemIfNecessary();

            uiLocator.Events.FileDownloaded.Subscribe(uiLocator.Fiber, FileDownloaded);
            uiLocator.Events.FileDeleted.Subscribe(uiLocator.Fiber, FileDeleted);
            uiLocator.Events.SyncPointDeleted.Subscribe(uiLocator.Fiber, (syncPoint) =>
            {
                var i = 0;
                // The index advances only when nothing was removed, because RemoveAt shifts the
                // next item into slot i.
                while (i < downloadedFiles.Count)
                {
                    if (downloadedFiles[i].SyncPointId == syncPoint.Id)
                        downloadedFiles.RemoveAt(i);
                    else
                        ++i;
                }
                InsertEmptyItemIfNecessary();
            });
        }

        private void FileDownloaded(DownloadedFile downloadedFile)
        {
            var extendedDownloadedFile = new ExtendedDownloadedFile(downloadedFile, uiLocator);
            //First remove any empty entries
            for (var i = 0; i < downloadedFiles.Count; ++i)
            {
                // The placeholder is the entry with an empty path.
                if (string.IsNullOrEmpty(downloadedFiles[i].CompleteFilePath))
                    downloadedFiles.Remove(downloadedFiles[i]);
            }

            //Then check for duplicate entries
            for (var i = 0; i < downloadedFiles.Count; ++i)
            {
                // A file downloaded again replaces its old entry and moves it to the top, so the
                // count is unchanged and no trimming is needed.
                if (downloadedFiles[i].CompleteFilePath == extendedDownloadedFile.CompleteFilePath)
                {
                    downloadedFiles[i] = extendedDownloadedFile;
                    downloadedFiles.Move(i, 0);
                    return;
                }
            }
            
            //Finally delete old, add the new downloaded file
            while (downloadedFiles.Count >= MAX_LENGTH)
                downloadedFiles.RemoveAt(downloadedFiles.Count - 1);

            // For example, with ten entries the loop above drops the one at index 9, and the new
            // file goes in at index 0, keeping ten.
            downloadedFiles.Insert(0, extendedDownloadedFile);
        }

        private void FileDeleted(DeletedFile deletedFile)
        {
            //Delete any matching entries
            for (var i = 0; i < downloadedFiles.Count; ++i)
            {
                if (downloadedFiles[i].CompleteFilePath == deletedFile.Path)
                {
                    downloadedFiles.RemoveAt(i);
                    // Stepping back makes the item shifted into slot i get checked too.
                    --i;
                }
            }
            InsertEmptyItemIfNecessary();
        }

        /// <summary>
        /// Both removal handlers call this last, so an emptied list gets its placeholder back.
        /// </summary>
        private void InsertEmptyItemIfNecessary()
        {
            if (downloadedFiles.Count <= 0)
            {
                var downloadedFile = new ExtendedDownloadedFile(uiLocator) { FileName = Messages.SynchronizationStatus_EmptyDownLoadedFilesList_Message };
                downloadedFiles.Insert(0, downloadedFile);
            }
        }
    }
}
