/*
 * Declares the checks that decide whether a tracked file may be queued, downloaded or changed on
 * disk, and how a downloaded file is placed; refusals come back as CantChangeReason or
 * CantChangeDirReason values.
 */
using System;
using Dordalor.Client.Cache;
using Dordalor.Client.IO;
using Dordalor.Client.Sync;

// ReSharper disable CheckNamespace
namespace Dordalor.Client.Download
{
	public interface IDownloadStrategy
	{
		CantChangeReason? CanAddToDownloadQueue(TrackedFile fileToBeDownloaded);

		CanDownload CanDownload(TrackedFile trackedFile, bool isForegroundOrFavoriteDownload, out CantChangeReason? cantChangeReason);
		CanDownload CanDownload(TrackedFile trackedFile, bool isForegroundOrFavoriteDownload, out IFileAdapter file, out CantChangeReason? cantChangeReason);
		/// <summary>
		/// The file record is passed by ref, so the caller's TrackedFile can be replaced by an
		/// updated record.
		/// </summary>
		string PlaceFile(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, IFileAdapter file, ref TrackedFile fileNeeded);

		bool CanModifyFileOnDrive(TrackedFile trackedFile, out CantChangeReason? cantChangeReason);
		bool CanModifyDirectoryOnDrive(TrackedFolder trackedFolder, out CantChangeDirReason? cantChangeDirReason);

		/// <summary>
		/// Turns an exception raised while checking a path's name or existence into one refusal
		/// reason.
		/// </summary>
		CantChangeReason HandleExceptionWhenVerifyFileNameOrExistance(SyncPath syncPath, Exception exception);
	}
}
