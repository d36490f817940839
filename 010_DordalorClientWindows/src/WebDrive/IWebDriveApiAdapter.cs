/*
 * Disposable managed facade over the drive's cache and driver: it takes in listing items, download
 * data and upload completions, and it queries, reads, renames and removes cached files. Most calls
 * return a WebDriveResult, and several also give an error message through an out string. Reading
 * runs BeginRead, then Read, then EndRead, since only BeginRead yields the FileHandle that the
 * other two take.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Dordalor.Client.Windows.WebDrive
{
    public interface IWebDriveApiAdapter : IDisposable
    {
        void AddItem(ListToken listToken, WebDriveFileItem webDriveFileItem);
        /// <summary>
        /// Supplies buffer[offset] through buffer[offset+count-1] at file position; e.g. offset 0,
        /// count 4096 and position 8192 deliver bytes 8192 to 12287 of the file.
        /// </summary>
        WebDriveResult DownloadDataReady(WebDriveDownloadToken downloadToken, bool eof, long position, byte[] buffer,
                                         int offset, int count);
        WebDriveResult DownloadAborted(WebDriveDownloadToken downloadToken, DordalorDownloadAbortedReason reason, out string errorMessage);
        WebDriveResult UploadComplete(string path, out string errorMessage);
        WebDriveResult SetCacheSize(long cacheSize);
        WebDriveResult Remove(string path, WebDriveRemoveFlags removeFlags, out string errorMessage);
        WebDriveResult? Stop(bool forceStop = false);
        WebDriveResult SetOfflineFile(string path, bool offline, out string errorMessage);
        /// <summary>
        /// Produces a WebDriveDownloadToken, the type that DownloadDataReady and DownloadAborted
        /// accept, together with a start offset.
        /// </summary>
        WebDriveResult DownloadOfflineFile(string path, bool resume, out WebDriveDownloadToken downloadToken,
                                           out UInt64 startOffset, out string errorMessage);
        WebDriveResult RenameInCache(string srcPath, string destPath, out string errorMessage);
        string DriverVersion { get; }

        WebDriveResult QueryProperties(string path, out WebDriveFileFlags fileFlags,
                                       out FileAttributes fileAttributes,
                                       out long length, out DateTime lastModifiedUtc, out DateTime createdUtc);

        WebDriveResult SetProperties(string path, FileAttributes? fileAttributes,
                                     DateTime? lastModifiedUtc, DateTime? createdUtc);

        WebDriveResult BeginRead(string filePath, WebDriveBeginReadFlags flags, out FileHandle fileHandle);
        /// <summary>
        /// Fills buffer from bufferOffset with up to bytesToRead bytes taken from file offset
        /// start, and reports the count in bytesRead.
        /// </summary>
        WebDriveResult Read(FileHandle fileHandle, long start, int bufferOffset,
                            int bytesToRead, byte[] buffer, out int bytesRead);
        WebDriveResult EndRead(FileHandle fileHandle);
        WebDriveResult ListCacheContents(string path, out IEnumerable<WebDriveFileItem> fileItems);
    }
}
