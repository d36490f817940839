namespace Dordalor.Client.Events
{
    using System;

    using Dordalor.Client.Cache;
    using Dordalor.Client.Hash;
    using Dordalor.Client.Rest;
    using Dordalor.Client.Sync;

    /// <summary>
    /// Activity-feed change event for one file or folder in a sync point; equality is value based.
    /// </summary>
    public sealed class NewsFeedEventMessage
    {
        public NewsFeedEventMessage(EventType type, SyncPointId syncPointId, long eventId, FileInfo file, FolderInfo folder, Guid userId, Guid machineId)
        {
            this.Type = type;
            this.SyncPointId = syncPointId;
            this.EventId = eventId;
            this.File = file;
            this.Folder = folder;
            this.UserId = userId;
            this.MachineId = machineId;
        }

        /// <summary>
        /// Gets the type of event.
        /// </summary>
        public EventType Type { get; private set; }

        /// <summary>
        /// Gets the syncpoint id.
        /// </summary>
        public SyncPointId SyncPointId { get; private set; }

        /// <summary>
        /// Gets the event id.
        /// </summary>
        public long EventId { get; private set; }

        /// <summary>
        /// Gets information about the file.
        /// </summary>
        public FileInfo File { get; private set; }

        /// <summary>
        /// Gets information about the folder.
        /// </summary>
        public FolderInfo Folder { get; private set; }

        /// <summary>
        /// Gets the user id.
        /// </summary>
        public Guid UserId { get; private set; }
        
        /// <summary>
        /// Gets the machine id.
        /// </summary>
        public Guid MachineId { get; private set; }

        /// <summary>
        /// File specific info.
        /// </summary>
        public sealed class FileInfo
        {
            /// <summary>
            /// Hash and the times are nullable because the feed may leave them out.
            /// </summary>
            public FileInfo(long cloudFileId, long versionId, long folderId, string name, long length, Sha256Hash? hash, DateTime? creationTimeUtc, DateTime? lastWriteTimeUtc, DateTime? dateAddedUtc)
            {
                this.CloudFileId = cloudFileId;
                this.VersionId = versionId;
                this.FolderId = folderId;
                this.Name = name;
                this.Length = length;
                this.Hash = hash;
                this.CreationTimeUtc = creationTimeUtc;
                this.LastWriteTimeUtc = lastWriteTimeUtc;
                this.DateAddedUtc = dateAddedUtc;
            }

            /// <summary>
            /// Gets the cloud file id.
            /// </summary>
            public long CloudFileId { get; private set; }

            /// <summary>
            /// Gets the version id.
            /// </summary>
            public long VersionId { get; private set; }

            /// <summary>
            /// Gets the containing folder id.
            /// </summary>
            public long FolderId { get; private set; }

            /// <summary>
            /// Gets the file name.
            /// </summary>
            public string Name { get; private set; }

            /// <summary>
            /// Gets the file length.
            /// </summary>
            public long Length { get; private set; }

            /// <summary>
            /// Gets the hash of the file.
            /// </summary>
            public Sha256Hash? Hash { get; private set; }

            /// <summary>
            /// Gets the creation time.
            /// </summary>
            public DateTime? CreationTimeUtc { get; private set; }

            /// <summary>
            /// Gets the last write time.
            /// </summary>
            public DateTime? LastWriteTimeUtc { get; private set; }

            /// <summary>
            /// Gets the time the file was added to the cloud.
            /// </summary>
            public DateTime? DateAddedUtc { get; private set; }
        }

        /// <summary>
        /// Folder specific info.
        /// </summary>
        public sealed class FolderInfo
        {
            /// <summary>
            /// Only the folder id is carried.
            /// </summary>
            public FolderInfo(long id)
            {
                this.FolderId = id;
            }

            /// <summary>
            /// Gets the id of the folder.
            /// </summary>
            public long FolderId { get; private set; }
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            var otherAsMessage = obj as NewsFeedEventMessage;
            if (otherAsMessage == null)
            {
                return false;
            }

            var result = this.SyncPointId == otherAsMessage.SyncPointId
                && this.EventId == otherAsMessage.EventId
                && this.MachineId == otherAsMessage.MachineId
                && this.Type == otherAsMessage.Type
                && this.UserId == otherAsMessage.UserId;

            if (!result)
            {
                return false;
            }

            // Same reference, including both null, counts as equal without comparing fields.
            result = ReferenceEquals(this.File, otherAsMessage.File);
            if (!result)
            {
                //// Move along; not the same object
                if (this.File == null || otherAsMessage.File == null)
                {
                    // Only one side has file info, so the messages differ.
                    result = false;
                }
                else
                {
                    // DateAddedUtc is left out of the comparison, so files that differ only in
                    // that time count as equal.
                    result = this.File.CloudFileId == otherAsMessage.File.CloudFileId
                        && this.File.FolderId == otherAsMessage.File.FolderId
                        && this.File.Length == otherAsMessage.File.Length
                        && this.File.Name == otherAsMessage.File.Name
                        && this.File.VersionId == otherAsMessage.File.VersionId
                        && Nullable.Compare(this.File.Hash, otherAsMessage.File.Hash) == 0
                        && this.File.CreationTimeUtc == otherAsMessage.File.CreationTimeUtc
                        && this.File.LastWriteTimeUtc == otherAsMessage.File.LastWriteTimeUtc;
                }
            }

            if (!result)
            {
                return false;
            }

            result = ReferenceEquals(this.Folder, otherAsMessage.Folder);
            if (!result)
            {
                //// Move along; not the same object
                if (this.Folder == null || otherAsMessage.Folder == null)
                {
                    // Only one side has folder info, so the messages differ.
                    return false;
                }

                result = this.Folder.FolderId == otherAsMessage.Folder.FolderId;
            }

            return result;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Hash parts are combined with XOR; every field mixed in here is also compared in
            // Equals.
            var result = this.SyncPointId.GetHashCode() ^ this.EventId.GetHashCode();
            if (this.File == null)
            {
                result ^= 0;
            }
            else
            {
                // Type is mixed in only when File is present, while Equals always compares it;
                // equal messages still hash alike.
                result ^= this.File.CloudFileId.GetHashCode() ^ this.File.FolderId.GetHashCode()
                    ^ this.File.VersionId.GetHashCode() ^ this.File.Length.GetHashCode() ^ this.Type.GetHashCode();
                // Null and empty names both add 0, which is consistent because equal names give
                // equal hashes.
                result ^= string.IsNullOrEmpty(this.File.Name) ? 0 : this.File.Name.GetHashCode();
                result ^= this.File.Hash == null ? 0 : this.File.Hash.GetHashCode();
                result ^= this.File.CreationTimeUtc == null ? 0 : this.File.CreationTimeUtc.GetHashCode();
                result ^= this.File.LastWriteTimeUtc == null ? 0 : this.File.LastWriteTimeUtc.GetHashCode();
            }

            // A missing folder adds 0.
            result ^= this.Folder == null ? 0 : this.Folder.FolderId.GetHashCode();
            result ^= this.MachineId.GetHashCode();
            result ^= this.UserId.GetHashCode();
            return result;
        }
    }
}
