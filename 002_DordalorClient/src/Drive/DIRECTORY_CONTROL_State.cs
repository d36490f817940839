using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// The running directory listing of one open folder handle. The listing reports its entries
    /// here as an observer: each entry completes the pending task at the end of
    /// FileSystemItemTaskQueue, after a new pending task is queued behind it. The end of the
    /// listing completes the pending task with null; a failure faults it.
    /// </summary>
    public class DIRECTORY_CONTROL_State : IObserver<IReadableFileSystemItem>
    {
        public ConcurrentQueue<Task<IReadableFileSystemItem>> FileSystemItemTaskQueue { get; set; }

        public CancellationTokenSource CancellationTokenSource { get; set; }

        /// <summary>
        /// The pending entry: the last task in FileSystemItemTaskQueue.
        /// </summary>
        public TaskCompletionSource<IReadableFileSystemItem> FileSystemItemTaskCompletionSource { get; set; }

        public void OnNext(IReadableFileSystemItem value)
        {
            var current = FileSystemItemTaskCompletionSource;
            var next = new TaskCompletionSource<IReadableFileSystemItem>();
            FileSystemItemTaskCompletionSource = next;
            FileSystemItemTaskQueue.Enqueue(next.Task);
            current.TrySetResult(value);
        }

        public void OnError(Exception error)
        {
            FileSystemItemTaskCompletionSource.TrySetException(error);
        }

        public void OnCompleted()
        {
            FileSystemItemTaskCompletionSource.TrySetResult(null);
        }
    }
}
