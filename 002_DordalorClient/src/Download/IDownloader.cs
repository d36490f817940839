/*
 * Declares how tracked files are fetched, how a batch of tracked files is confirmed through a
 * cache modifier, and how finished downloads, given as Downloader.CompleteDownload values, are
 * handled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dordalor.Client.Cache;

namespace Dordalor.Client.Download
{
    public interface IDownloader
    {
        void Download(TrackedFile trackedFile, Func<bool> isForegroundDownload, Func<Stream> createWriteStream = null, int? processId = null);
        void ConfirmFiles(ISyncDataCacheModifier syncDataCacheModifier, IEnumerable<TrackedFile> trackedFiles);
        void ProcessCompleteDownloads(IEnumerable<Downloader.CompleteDownload> completeDownloads);
    }
}
