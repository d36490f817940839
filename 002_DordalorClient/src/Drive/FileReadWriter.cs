using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Dordalor.Client.Cache;
using Dordalor.Client.Threading;

namespace Dordalor.Client.Drive {
  /// <summary>
  /// File read writer implementation.
  /// </summary>
  public class FileReadWriter : IFileReadWriter, IDisposable {
    /// <summary>
    /// readTaskSemaphore guards readTaskCompletionSource; fileStreamSemaphore guards fileStream and
    /// its Position and Length.
    /// </summary>
    private readonly SemaphoreSlim readTaskSemaphore = new SemaphoreSlim(1, 1);
    protected readonly SemaphoreSlim fileStreamSemaphore = new SemaphoreSlim(1, 1);
    /// <summary>
    /// One source shared by all blocked readers; null means no data request is outstanding.
    /// </summary>
    private TaskCompletionSource<object> readTaskCompletionSource;
    private FileStream fileStream;

    /// <summary>
    /// Creates new instance of file reader-writer.
    /// </summary>
    /// <param name="pathInCache">Path in cache of the readers file.</param>
    /// <param name="fullLength">Length of existing file on disk.</param>
    public FileReadWriter(SyncPath pathInCache, long fullLength) {
      PathInCache = pathInCache;
      FullLength = fullLength;
    }

    /// <summary>
    /// Path in cache of the readers file.
    /// </summary>
    public SyncPath PathInCache { get; private set; }

    /// <summary>
    /// Length of the file, available for reads.
    /// </summary>
    public long Length {
      get {
        using (fileStreamSemaphore.Lock()) {
          // Returns 0 without creating the cache file when it is neither open nor on disk.
          return null == fileStream && !File.Exists(PathInCache.CalculateOriginalPath())
            ? 0
            : OpenOrResuseFileStream().Length;
        }
      }
    }

    /// <summary>
    /// Length of the file when all chunks are downloaded.
    /// </summary>
    public long FullLength { get; private set; }

    /// <summary>
    /// Indicates that the reader was disposed.
    /// </summary>
    public bool IsDisposed { get; private set; }

    /// <summary>
    /// Reads data from the file, waits till data become available if it is still downloading.
    /// This method must be called no more then one at a time because it modifies file.Position.
    /// </summary>
    /// <param name="buffer">Destination for the data being read.</param>
    /// <param name="position">Position in local file to read data from.</param>
    /// <param name="offset">Index in buffer to start write at.</param>
    /// <param name="count">Number of bytes to read.</param>
    /// <param name="processId">Id of the process reading the file.</param>
    /// <returns>Number of bytes actually read.</returns>
    public virtual int ReadOrBlock(byte[] buffer, long position, int offset, int count, int? processId = 0) {
      return ReadOrBlockAsync(buffer, position, offset, count, processId).WaitAndThrow();
    }

    /// <summary>
    /// Reads data from the file, waits till data become available if it is still downloading.
    /// This method must be called no more then one at a time because it modifies file.Position.
    /// </summary>
    /// <param name="buffer">Destination for the data being read.</param>
    /// <param name="position">Position in local file to read data from.</param>
    /// <param name="offset">Index in buffer to start write at.</param>
    /// <param name="count">Number of bytes to read.</param>
    /// <param name="processId">Id of the process reading the file.</param>
    /// <returns>Number of bytes actually read.</returns>
    public virtual async Task<int> ReadOrBlockAsync(byte[] buffer, long position, int offset, int count, int? processId = 0) {
      CheckDisposed();

      // Example: position 4096 and count 1024 need 5120 bytes on disk, unless the file has already
      // reached FullLength.
      long requiredLength = position + count;
      bool needMoreData;
      do {
        using (await fileStreamSemaphore.LockAsync()) {
          FileStream file = OpenOrResuseFileStream();
          // Once the file reaches FullLength, a read past the end stops waiting and returns fewer
          // bytes.
          needMoreData = requiredLength > file.Length && file.Length < FullLength;
        }
        if (needMoreData) {
          using (await readTaskSemaphore.LockAsync()) {
            // Only the first waiter creates the source and raises DataRequired; later waiters
            // share it. Handlers run while readTaskSemaphore is held.
            if (null == readTaskCompletionSource) {
              // Re-checked while readTaskSemaphore is held, so a write that finished before the
              // source exists is seen here, and a later write's pulse completes the new source.
              using (await fileStreamSemaphore.LockAsync()) {
                FileStream file = OpenOrResuseFileStream();
                needMoreData = requiredLength > file.Length && file.Length < FullLength;
              }
              if (needMoreData) {
                readTaskCompletionSource = new TaskCompletionSource<object>();
                try {
                  DataRequired?.Invoke(processId);
                } catch {
                  // Without this reset, later reads would await a source that nothing will complete.
                  readTaskCompletionSource = null;
                  throw;
                }
              }
            }
          }

          // Copied after the lock is released because a pulse may already have cleared the field;
          // the loop then re-checks the length at once.
          TaskCompletionSource<object> completionSource = readTaskCompletionSource;
          if (needMoreData && null != completionSource) {
            await completionSource.Task;
          }
          // Dispose wakes waiters, and this check turns that wakeup into ObjectDisposedException.
          CheckDisposed();
        }
      } while (needMoreData);

      using (await fileStreamSemaphore.LockAsync()) {
        FileStream file = OpenOrResuseFileStream();
        // Position and the read share one lock, so a concurrent write cannot move the position in
        // between.
        file.Position = position;
        return await file.ReadAsync(buffer, offset, count);
      }
    }

    /// <summary>
    /// Writes data to the disk file.
    /// This method must be called no more then one at a time because it modifies file.Position.
    /// </summary>
    /// <param name="buffer">Source to write data from.</param>
    /// <param name="position">Position in local file where to write data to.</param>
    /// <param name="offset">Index in buffer to start read from.</param>
    /// <param name="count">Number of bytes to write.</param>
    public void Write(byte[] buffer, long position, int offset, int count) {
      WriteAsync(buffer, position, offset, count).WaitAndThrow();
    }

    /// <summary>
    /// Writes data to the disk file.
    /// This method must be called no more then one at a time because it modifies file.Position.
    /// </summary>
    /// <param name="buffer">Source to write data from.</param>
    /// <param name="position">Position in local file where to write data to.</param>
    /// <param name="offset">Index in buffer to start read from.</param>
    /// <param name="count">Number of bytes to write.</param>
    public async Task WriteAsync(byte[] buffer, long position, int offset, int count) {
      CheckDisposed();

      using (await fileStreamSemaphore.LockAsync()) {
        FileStream file = OpenOrResuseFileStream();
        file.Position = position;
        await file.WriteAsync(buffer, offset, count);
        // FullLength only grows here; a write past the expected end extends it.
        if (file.Length > FullLength) {
          FullLength = file.Length;
        }
      }

      // Pulsed after the file lock is released so woken readers can take it to re-check the
      // length.
      await PulseBlockedReadsAsync();
    }

    /// <summary>
    /// Flags that there was clear the length of the file
    /// The length of the file when all chunks are downloaded is cleared out as well
    /// </summary>
    public void SetLengthAndFullLength(long lengthAndFullLength) {
      using (fileStreamSemaphore.Lock()) {
        FileStream file = OpenOrResuseFileStream();
        file.SetLength(lengthAndFullLength);
        // FullLength follows the new length, so waiting readers stop blocking once the file
        // reaches it.
        FullLength = file.Length;
      }
      PulseBlockedReads();
    }

    /// <summary>
    /// Used to refresh underlying filestream and vold data
    /// </summary>
    public void Refresh(long fullLength) {
      using (fileStreamSemaphore.Lock()) {
        FullLength = fullLength;
        if (null != fileStream) {
          // The next access reopens the file at PathInCache.
          fileStream.Close();
          fileStream = null;
        }
      }
      PulseBlockedReads();
    }

    /// <summary>
    /// Clears local file
    /// </summary>
    public void ClearData() {
      using (fileStreamSemaphore.Lock()) {
        FileStream file = OpenOrResuseFileStream();
        // FullLength is left unchanged, so later reads block and raise DataRequired again.
        file.SetLength(0);
      }
      PulseBlockedReads();
    }

    /// <summary>
    /// Flush data into disk
    /// </summary>
    public void Flush() {
      using (fileStreamSemaphore.Lock()) {
        FileStream file = OpenOrResuseFileStream();
        file.Flush();
      }
      PulseBlockedReads();
    }

    /// <summary>
    /// Releases all reads those are waiting for more data.
    /// Data is either written or reaching EOF or reader becomes disposed. 
    /// </summary>
    public void PulseBlockedReads() {
      using (readTaskSemaphore.Lock()) {
        // The field is cleared in the same locked section, so each source is completed at most
        // once; a second SetResult would throw.
        readTaskCompletionSource?.SetResult(null);
        readTaskCompletionSource = null;
      }
    }

    public async Task PulseBlockedReadsAsync()
    {
      using (await readTaskSemaphore.LockAsync()) {
        readTaskCompletionSource?.SetResult(null);
        readTaskCompletionSource = null;
      }
    }

    /// <summary>
    /// Event raised when client is reading beyond downloaded data.
    /// In Argument - the id of the process reading the file.
    /// </summary>
    public event Action<int?> DataRequired;

    /// <summary>
    /// Disposes the file reader.
    /// All transactions will become aborted.
    /// </summary>
    public void Dispose() {
      // Set before the waiters are released so that their CheckDisposed call throws.
      IsDisposed = true;
      using (fileStreamSemaphore.Lock()) {
        if (null != fileStream) {
          fileStream.Close();
          fileStream = null;
        }
      }
      PulseBlockedReads();
      // The semaphores are disposed only after the pulse has used readTaskSemaphore.
      readTaskSemaphore.Dispose();
      fileStreamSemaphore.Dispose();
    }

    /// <summary>
    /// Callers must hold fileStreamSemaphore. OpenOrCreate creates an empty file if none exists,
    /// and FileShare.ReadWrite lets other handles open it.
    /// </summary>
    private FileStream OpenOrResuseFileStream() {
      if (null == fileStream) {
        fileStream = new FileStream(PathInCache.CalculateOriginalPath(), FileMode.OpenOrCreate, FileAccess.ReadWrite,
          FileShare.ReadWrite, 4096, true);
      }
      return fileStream;
    }

    protected void CheckDisposed() {
      if (IsDisposed) {
        throw new ObjectDisposedException(string.Format(Invariants.ReadWriterCacheFilePathDisposed, PathInCache));
      }
    }
  }
}
