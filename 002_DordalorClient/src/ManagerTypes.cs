/*
 * Message and snapshot types passed between the client's components: exit requests, invalid
 * machine notices, quota threshold changes, transfer progress, upload failures, tracked folder and
 * file sets, available downloads and sync point mapping changes. Most are immutable once built.
 * Constructors that take sequences copy them into arrays, so later changes to the caller's
 * collections do not show through. Several types override Equals so that repeated messages with
 * the same content compare equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Dordalor.Client.Cache;
using Dordalor.Client.Sync;

namespace Dordalor.Client
{
    /// <summary>
    /// Asks the application to exit; ToString returns only the message text.
    /// </summary>
    public class ExitApplicationMessage
    {
        public readonly string ExitMessage;

        public ExitApplicationMessage(string exitMessage)
        {
            ExitMessage = exitMessage;
        }

        public override string ToString()
        {
            return ExitMessage;
        }
    }

    public class InvalidMachineMessage
    {
        public readonly Guid Guid;
        public readonly bool DisplayMessage;

        /// <summary>
        /// displayMessage defaults to true, so a caller must pass false explicitly to suppress the
        /// notice.
        /// </summary>
        public InvalidMachineMessage(Guid guid, bool displayMessage = true)
        {
            Guid = guid;
            DisplayMessage = displayMessage;
        }

        public override string ToString()
        {
            return Guid.ToString();
        }

        public override bool Equals(object obj)
        {
            var other = obj as InvalidMachineMessage;
            // Equality needs both the Guid and the DisplayMessage flag to match; the hash uses
            // only the Guid, which stays consistent with this.
            return other != null && Guid == other.Guid && DisplayMessage == other.DisplayMessage;
        }

        public override int GetHashCode()
        {
            return Guid.GetHashCode();
        }
    }

    /// <summary>
    /// Over is true when usage has crossed the quota threshold and false when it has dropped back
    /// below it.
    /// </summary>
    public class QuotaThresholdMessage
    {
        public readonly bool Over;

        public QuotaThresholdMessage(bool over)
        {
            Over = over;
        }

        public override string ToString()
        {
            return Over.ToString();
        }

        public override bool Equals(object obj)
        {
            var other = obj as QuotaThresholdMessage;
            return other != null && other.Over == Over;
        }

        public override int GetHashCode()
        {
            return Over.GetHashCode();
        }
    }

    /// <summary>
    /// Reports an amount of transferred data, its direction and whether it came from a resumed
    /// transfer; ToString shows only the length.
    /// </summary>
    public class DataTransferredMessage
    {
        public readonly long Length;
        public readonly TransferDirection Direction;
        public readonly bool Resume;

        public DataTransferredMessage(long length, TransferDirection direction, bool resume)
        {
            Length = length;
            Direction = direction;
            Resume = resume;
        }

        public override string ToString()
        {
            return Length.ToString();
        }
    }

    /// <summary>
    /// Describes a failed upload either by HTTP status or by an UploadFailureReason; the endpoint
    /// and sync point are null when the status-only constructor is used.
    /// </summary>
    public class FileUploadFailed
    {
        public readonly HttpStatusCode Status;
        readonly StorageEndpoint storageEndpoint;
        readonly SyncPoint syncPoint;
        readonly UploadFailureReason uploadFailureReason;

        public FileUploadFailed(HttpStatusCode status)
        {
            Status = status;
            storageEndpoint = null;
            syncPoint = null;
            uploadFailureReason = UploadFailureReason.Unknown;
        }

        public FileUploadFailed(HttpStatusCode status, StorageEndpoint storageEndpoint, SyncPoint syncPoint)
        {
            Status = status;
            this.storageEndpoint = storageEndpoint;
            this.syncPoint = syncPoint;
            uploadFailureReason = UploadFailureReason.Unknown;
        }

        public FileUploadFailed(UploadFailureReason uploadFailureReason, StorageEndpoint storageEndpoint, SyncPoint syncPoint)
        {
            // No HTTP status applies when a failure reason is given, so Status is set to
            // HttpStatusCode.Unused to mark it as absent.
            Status = HttpStatusCode.Unused;
            this.storageEndpoint = storageEndpoint;
            this.syncPoint = syncPoint;
            this.uploadFailureReason = uploadFailureReason;
        }

        public override string ToString()
        {
            return Status.ToString();
        }

        public StorageEndpoint StorageEndpoint => storageEndpoint;

        public SyncPoint SyncPoint => syncPoint;

        public UploadFailureReason UploadFailureReason => uploadFailureReason;
    }

    public class TrackedFoldersAndFiles
    {
        public TrackedFoldersAndFiles(IEnumerable<TrackedFolder> trackedFolders, IEnumerable<TrackedFile> trackedFiles)
        {
            // ToArray takes a snapshot, so the lists never change after construction.
            TrackedFolders = trackedFolders.ToArray();
            TrackedFiles = trackedFiles.ToArray();
        }

        /// <summary>
        /// The cast sends the call to the IEnumerable overload; without it, this constructor would
        /// resolve to itself.
        /// </summary>
        public TrackedFoldersAndFiles(params TrackedItem[] trackedItems) : this((IEnumerable<TrackedItem>)trackedItems)
        {
        }

        public TrackedFoldersAndFiles(IEnumerable<TrackedItem> trackedItems)
        {
            // OfType splits the items by runtime type; an item that is neither a folder nor a file
            // is dropped.
            TrackedFolders = trackedItems.OfType<TrackedFolder>().ToArray();
            TrackedFiles = trackedItems.OfType<TrackedFile>().ToArray();
        }

        public IReadOnlyList<TrackedFolder> TrackedFolders { get; }

        public IReadOnlyList<TrackedFile> TrackedFiles { get; }

        public override bool Equals(object obj)
        {
            var other = obj as TrackedFoldersAndFiles;
            // Folders and files are each compared with SortedSequenceEqual, keyed on their Id.
            return other != null &&
                   TrackedFolders.SortedSequenceEqual(other.TrackedFolders, cf => cf.Id) &&
                   TrackedFiles.SortedSequenceEqual(other.TrackedFiles, cf => cf.Id);
        }

        public override int GetHashCode()
        {
            return new {TrackedFolders, TrackedFiles}.GetHashCode();
        }
    }

    public class DownloadsAvailableMessage
    {
        readonly IEnumerable<TrackedFolder> trackedFolders;
        readonly IEnumerable<TrackedFile> updatedTrackedFiles;
        readonly IEnumerable<TrackedFile> addedTrackedFiles;

        public DownloadsAvailableMessage(
            IEnumerable<TrackedFolder> trackedFolders = null, 
            IEnumerable<TrackedFile> updatedTrackedFiles = null,
            IEnumerable<TrackedFile> addedTrackedFiles = null
            )
        {
            // A null argument becomes an empty array, so callers may pass only the sets they have
            // and every property stays non-null.
            this.trackedFolders = (trackedFolders ?? Enumerable.Empty<TrackedFolder>()).ToArray();
            this.updatedTrackedFiles = (updatedTrackedFiles ?? Enumerable.Empty<TrackedFile>()).ToArray();
            this.addedTrackedFiles = (addedTrackedFiles ?? Enumerable.Empty<TrackedFile>()).ToArray();
        }

        public IEnumerable<TrackedFolder> TrackedFolders => trackedFolders.Enumerate();

        public IEnumerable<TrackedFile> UpdatedTrackedFiles => updatedTrackedFiles.Enumerate();

        public IEnumerable<TrackedFile> AddedTrackedFiles => addedTrackedFiles.Enumerate();

        /// <summary>
        /// Lists the added files first, then the updated ones.
        /// </summary>
        public IEnumerable<TrackedFile> TrackedFiles => addedTrackedFiles.Concat(updatedTrackedFiles);

        public override bool Equals(object obj)
        {
            var other = obj as DownloadsAvailableMessage;
            return other != null && 
                   this.trackedFolders.SortedSequenceEqual(other.trackedFolders, cf => cf.Id) &&
                   this.updatedTrackedFiles.SortedSequenceEqual(other.updatedTrackedFiles, cf => cf.Id) &&
                   this.addedTrackedFiles.SortedSequenceEqual(other.addedTrackedFiles, cf => cf.Id);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class MappingChangedSyncPoints
    {
        readonly IEnumerable<SyncPoint> mapped;
        readonly IEnumerable<SyncPoint> unmapped;
        readonly IEnumerable<SyncPoint> deleted;

        /// <summary>
        /// Unlike DownloadsAvailableMessage, all three arguments must be non-null, because ToArray
        /// throws ArgumentNullException on null.
        /// </summary>
        public MappingChangedSyncPoints(IEnumerable<SyncPoint> mapped, IEnumerable<SyncPoint> unmapped, IEnumerable<SyncPoint> deleted)
        {
            this.mapped = mapped.ToArray();
            this.unmapped = unmapped.ToArray();
            this.deleted = deleted.ToArray();
        }

        public IEnumerable<SyncPoint> Mapped => mapped.Enumerate();

        public IEnumerable<SyncPoint> Unmapped => unmapped.Enumerate();

        public IEnumerable<SyncPoint> Deleted => deleted.Enumerate();
    }
}
