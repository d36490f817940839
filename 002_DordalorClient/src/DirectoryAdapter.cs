/*
 * Lists, creates, moves and deletes a directory on disk. Most members act on the long form of the
 * path from SyncPath.CalculateOriginalPath through System.IO.Directory. GetFileSystemItems uses
 * the native API instead. It opens a handle and has QueryDirectory fill a shared 4 KB buffer
 * through an EnumState passed by reference. It then walks the packed entries with ProcessEntry and
 * wraps each child as a DirectoryAdapter or FileAdapter that carries the native metadata.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using Dordalor.Client.Cache;
using Dordalor.Client.Drive.Interop;
using Dordalor.Client.IO;
using static Dordalor.Client.Drive.Interop.Kernel32;
using static Dordalor.Client.Drive.Interop.NtDll;
namespace Dordalor.Client
{
    public partial class DirectoryAdapter : FileSystemItemAdapter, IDirectoryAdapter
    {
        /// <summary>
        /// The native listing reports the current and parent directory entries. Names in this set
        /// are skipped so they do not become child adapters.
        /// </summary>
        private static readonly ImmutableHashSet<string> DOT_FILES = ImmutableHashSet.ToImmutableHashSet(new[] { ".", ".." });

        public DirectoryAdapter(SyncPath syncPath)
            : base(syncPath)
        {
        }

        public DirectoryAdapter(SyncPath syncPath, FILE_NETWORK_OPEN_INFORMATION fileNetworkInformation)
            : base(syncPath, fileNetworkInformation)
        {
        }

        /// <summary>
        /// If the move to the recycle bin reports failure, the directory is removed permanently
        /// instead. Delete is not recursive, so for a non-empty directory that fallback throws.
        /// </summary>
        public override void SoftDelete()
        {
            if (!Integration.Integration.MoveToRecycleBin(SyncPath.CalculateOriginalPath().ToLongPath()))
            {
                Delete();
            }
        }

        /// <summary>
        /// Returns bare names, not full paths, of the files directly in this directory;
        /// GetDirectories does the same for subdirectories.
        /// </summary>
        public IList<string> GetFiles()
        {
            return Directory.GetFiles(SyncPath.CalculateOriginalPath().ToLongPath())
                            .Select(Path.GetFileName)
                            .ToList();
        }

        public IList<string> GetDirectories()
        {
            return Directory.GetDirectories(SyncPath.CalculateOriginalPath().ToLongPath())
                            .Select(Path.GetFileName)
                            .ToList();
        }
        /// <summary>
        /// This is a lazy iterator. The handle opened below stays open until the caller finishes or
        /// disposes the enumeration, so a held enumerator keeps the directory open.
        /// </summary>
        public IEnumerable<IFileSystemItemAdapter> GetFileSystemItems()
        {
            EnumState state;
            // Each QueryDirectory call overwrites this buffer with a new batch of packed entries,
            // so a batch is fully walked before the next call.
            state.buffer = new byte[4096];
            using (state.fileHandle = OpenFileHandle(this.SyncPath,
                                                     ACCESS_MASK.ReadAll,
                                                     FileShare.ReadWrite,
                                                     CreateDisposition.OPEN))
            {
                NTSTATUS status;
                // Each successful call delivers one batch. Any other status ends the loop and is
                // judged below.
                while ((status = QueryDirectory(ref state)) == NTSTATUS.Success)
                {
                    uint offset = 0;
                    do
                    {
                        FILE_NETWORK_OPEN_INFORMATION fileInfo;
                        string fileName;
                        // A non-zero return is added to offset to reach the next entry. Zero
                        // resets offset to 0, so the do-while exits and the next batch is fetched.
                        // For example, returns of 80, 96 and 0 read entries at offsets 0, 80 and
                        // 176.
                        uint nextOffset = ProcessEntry(offset, out fileInfo, out fileName, ref state);
                        if (nextOffset > 0)
                        {
                            offset += nextOffset;
                        }
                        else
                        {
                            offset = 0;
                        }

                        if (DOT_FILES.Contains(fileName))
                        {
                            // In a do-while, continue jumps to the while (offset > 0) test.
                            // Skipping a dot entry therefore still moves on to the next entry or
                            // ends the batch.
                            continue;
                        }

                        SyncPath childItemSyncPath = this.SyncPath.Append(fileName);
                        // The attributes come from the listing itself, so no extra query per child
                        // is needed to pick the adapter type.
                        if (FileAttributesEx.Has(fileInfo.fileAttributes, FileAttributes.Directory))
                        {
                            yield return new DirectoryAdapter(childItemSyncPath, fileInfo);
                        }
                        else
                        {
                            yield return new FileAdapter(childItemSyncPath, fileInfo);
                        }

                    }
                    while (offset > 0);
                }

                // NoMoreFiles is the normal end of the listing; any other non-success status
                // becomes an IOException.
                if (status != NTSTATUS.NoMoreFiles)
                {
                    throw new IOException($"Could not enumerate contents for directory {this.SyncPath}: {status}");
                }
            }
        }

        /// <summary>
        /// Runs one native directory query into state.buffer as FileDirectoryInformation entries. A
        /// fresh auto-reset event is created for each call so that a pending operation can be
        /// awaited synchronously.
        /// </summary>
        private static unsafe NTSTATUS QueryDirectory(ref EnumState state)
        {
            NTSTATUS status;
            using (SafeFileHandle eventHandle = CreateEvent(IntPtr.Zero, false, false, null))
            {
                IO_STATUS_BLOCK statusBlock;
                // The buffer stays pinned until the call has completed, including a pending call,
                // so the native side writes into the fixed address.
                fixed (byte* directoryContentsPtr = state.buffer)
                {
                    status = Nt.QueryDirectoryFile(state.fileHandle,
                                        eventHandle,
                                        IntPtr.Zero,
                                        IntPtr.Zero,
                                        out statusBlock,
                                        directoryContentsPtr,
                                        Convert.ToUInt32(state.buffer.Length),
                                        FILE_INFORMATION_CLASS.FileDirectoryInformation,
                                        false,
                                        null,
                                        false);
                    if (status == NTSTATUS.Pending)
                    {
                        // This waits with no timeout. When the operation was pending, the final
                        // status is read from the status block rather than from the call's return
                        // value.
                        WaitForSingleObject(eventHandle, unchecked((uint)-1));
                        status = statusBlock.status;
                    }
                }
            }

            return status;
        }

        public override void Create()
        {
            Directory.CreateDirectory(SyncPath.CalculateOriginalPath().ToLongPath());
        }
        /// <summary>
        /// This delete is non-recursive and throws on a non-empty directory; RecursiveDelete
        /// removes the contents as well.
        /// </summary>
        public override void Delete()
        {
            Directory.Delete(SyncPath.CalculateOriginalPath().ToLongPath());
        }
        public override void Move(SyncPath destSyncPath)
        {
            // The null check runs before either path is resolved.
            if (destSyncPath == null)
            {
                throw new ArgumentNullException(nameof(destSyncPath));
            }

            Directory.Move(SyncPath.CalculateOriginalPath().ToLongPath(), destSyncPath.CalculateOriginalPath().ToLongPath());
        }
        public void RecursiveDelete()
        {
            Directory.Delete(SyncPath.CalculateOriginalPath().ToLongPath(), true);
        }

        /// <summary>
        /// Treats attributes as this adapter's kind only when the Directory flag is set.
        /// </summary>
        protected override bool IsFileSystemItemAttribute(FileAttributes attributes)
        {
            return attributes.Has(FileAttributes.Directory);
        }
        /// <summary>
        /// Bundles the buffer and the handle so that QueryDirectory can take both by reference.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        private struct EnumState
        {
            public byte[] buffer;
            public SafeFileHandle fileHandle;
        }
    }
}
