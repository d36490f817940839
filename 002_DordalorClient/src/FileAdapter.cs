/*
 * Wraps one file at a sync path's original on-disk location and performs create, delete, move,
 * recycle, attribute and timestamp changes through System.IO, using the long-path form of that
 * location. Each mutating method sets the inherited needsRefresh flag once the disk has been
 * changed. Length and ExistsInCache read state held by the base adapter instead of querying the
 * disk. SetReadOnly, SetWritable and SetTimes all funnel attribute changes through SetAttributes,
 * which re-reads attributes and retries.
 */
namespace Dordalor.Client
{
    using System.IO;

    using Dordalor.Client.Cache;
    using Dordalor.Client.Drive.Interop;
    using static Dordalor.Client.Drive.Interop.NtDll;
    using Dordalor.Client.IO;

    public class FileAdapter : FileSystemItemAdapter, IFileAdapter
    {
        #region Constructors

        public FileAdapter(SyncPath syncPath)
            : base(syncPath)
        {
        }

        public FileAdapter(SyncPath syncPath, FILE_NETWORK_OPEN_INFORMATION fileNetworkInformation)
            : base(syncPath, fileNetworkInformation)
        {
        }

        #endregion Constructors

        #region Properties

        public long Length
        {
            get
            {
                // Length throws through AssertExists for a missing file, and reports 0 when no
                // network information is held.
                AssertExists();
                return fileNetworkInformation?.endOfFile ?? 0;
            }
        }

        public bool ExistsInCache => Exists;

        public int BufferSize => 8192;

        #endregion Properties

        #region Methods

        /// <summary>
        /// Writes the attributes, reloads them from disk and compares the two, making up to three
        /// attempts while they differ; a persistent mismatch is only logged, never thrown.
        /// </summary>
        public void SetAttributes(FileAttributes attributes)
        {
            var attempts = 0;
            bool mismatch;
            do
            {
                File.SetAttributes(SyncPath.CalculateOriginalPath().ToLongPath(), attributes);
                var networkInformation = LoadFileNetworkInformation(SyncPath, out FileSystemItemAdapter.CannotOpenFileReason reason);
                if (networkInformation != null)
                {
                    var newAttributes = networkInformation.Value.fileAttributes;
                    // The Normal bit is masked out on both sides, so a request for ReadOnly|Normal
                    // matches a read-back of ReadOnly, while a request for Normal alone (0 after
                    // masking) against a read-back of Archive is a mismatch.
                    mismatch = (attributes & ~FileAttributes.Normal) != (newAttributes & ~FileAttributes.Normal);
                    if (mismatch)
                    {
                        FileSystemItemAdapter.log.Warn($"After setting {SyncPath} attributes to {attributes}, ended up with {newAttributes}");
                    }
                }
                else
                {
                    // When the attributes cannot be read back at all, this counts as a mismatch so
                    // the write is tried again.
                    mismatch = true;
                    FileSystemItemAdapter.log.Warn($"After setting {SyncPath} attributes to {attributes}, couldn't detect current attibutes");
                }

                attempts++;
            }
            while (mismatch && attempts < 3);

            needsRefresh = true;
        }

        public override void SoftDelete()
        {
            // Tries the recycle bin first and falls back to a permanent Delete only when that move
            // reports failure.
            if (!global::Dordalor.Client.Integration.Integration.MoveToRecycleBin(SyncPath.CalculateOriginalPath()))
            {
                this.Delete();
            }

            needsRefresh = true;
        }

        public Stream GetStream(FileMode mode, FileAccess access, FileShare share)
        {
            // Uses the fixed 8192-byte BufferSize and a sequential-scan hint for the stream it
            // opens.
            return new FileStream(SyncPath.CalculateOriginalPath().ToLongPath(), mode, access, share, this.BufferSize, FileOptions.SequentialScan);
        }

        public void SetReadOnly()
        {
            this.SetAttributes(this.FileAttributes | FileAttributes.ReadOnly);
        }

        public void SetWritable()
        {
            this.SetAttributes(this.FileAttributes & ~FileAttributes.ReadOnly);
        }

        public void SetTimes(global::System.DateTime creationTimeUtc, global::System.DateTime lastWriteTimeUtc)
        {
            // ReadOnly is cleared around the time writes, and the finally block restores it so the
            // file ends read-only even if a write throws.
            var needsToBeReadOnly = this.FileAttributes.Has(FileAttributes.ReadOnly);
            if (needsToBeReadOnly)
            {
                SetWritable();
            }

            try
            {
                File.SetCreationTimeUtc(SyncPath.CalculateOriginalPath().ToLongPath(), creationTimeUtc);
                File.SetLastWriteTimeUtc(SyncPath.CalculateOriginalPath().ToLongPath(), lastWriteTimeUtc);
            }
            finally
            {
                if (needsToBeReadOnly)
                {
                    this.SetReadOnly();
                }

                needsRefresh = true;
            }
        }

        public override void Create()
        {
            // File.Create returns an open stream, so closing it at once releases the handle; an
            // existing file is truncated to zero length.
            File.Create(SyncPath.CalculateOriginalPath().ToLongPath()).Close();
            needsRefresh = true;
        }

        public override void Delete()
        {
            File.Delete(SyncPath.CalculateOriginalPath().ToLongPath());
            needsRefresh = true;
        }

        public override void Move(SyncPath destSyncPath)
        {
            if (destSyncPath == null)
            {
                throw new System.ArgumentNullException(nameof(destSyncPath));
            }

            File.Move(SyncPath.CalculateOriginalPath().ToLongPath(), destSyncPath.CalculateOriginalPath().ToLongPath());
            needsRefresh = true;
        }

        public void MoveWithReplace(SyncPath destSyncPath)
        {
            if (destSyncPath == null)
            {
                throw new System.ArgumentNullException(nameof(destSyncPath));
            }

            // When source and destination are the same path nothing happens, which stops the
            // delete below from removing the file itself.
            if (this.SyncPath != destSyncPath)
            {
                var source = this.SyncPath.CalculateOriginalPath();
                var destination = destSyncPath.CalculateOriginalPath();
                // The delete and the move are separate steps, so if the move throws, the
                // destination stays deleted.
                File.Delete(destination.ToLongPath());
                File.Move(source.ToLongPath(), destination.ToLongPath());
                needsRefresh = true;
            }
        }

        public string GetFullPath()
        {
            return Path.GetFullPath(SyncPath.CalculateOriginalPath().ToLongPath());
        }

        protected override bool IsFileSystemItemAttribute(FileAttributes attributes)
        {
            // Any entry without the Directory bit counts as a file.
            return (!(attributes.Has(FileAttributes.Directory)));
        }

        #endregion Methods
    }
}
