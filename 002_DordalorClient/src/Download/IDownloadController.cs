/*
 * Declares the download queue controller: pause flags for a full or low disk, progress counters,
 * thread settings, foreground downloads and refreshing the list from cache changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dordalor.Client.Cache;
using Dordalor.Client.Hash;
using Dordalor.Client.IO;
using Dordalor.Client.Rest;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Download {
	public interface IDownloadController {
		bool PausedDueToFullDisk { get; set; }
		bool PausedDueToDiskSpaceLow { get; set; }
		bool Errors { get; }
		IEnumerable<TrackedFile> DownloadQueue { get; }
		bool IsInDownloadQueue(TrackedFile trackedFile);
		/// <summary>
		/// Reports progress through four out values: files done and to do, then bytes done and to
		/// do.
		/// </summary>
		void GetDownloadStatus(out int numFilesDownloaded, out int numFilesToDownload, out long numBytesDownloaded, out long numBytesToDownload);
		int NumDownloadThreads { get; set; }
		IEnumerable<TrackedFile> CurrentDownloads { get; }
		long LargestFileToDownloadOnSmallFileThread { get; set; }

		void RunForegroundDownload(TrackedFile trackedFile, Func<Stream> createWriteStream = null, int? processId = null);
		/// <summary>
		/// Takes an open cache modifier, so the list is refreshed inside the caller's cache change.
		/// </summary>
		void RunUpdateDownloadList(ISyncDataCacheModifier syncDataCacheModifier, IEnumerable<TrackedFolder> newTrackedFolders, IEnumerable<TrackedFile> newTrackedFiles);
	}

}
