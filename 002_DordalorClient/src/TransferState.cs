using System;
using System.Collections.Generic;
using System.Linq;
using Retlang.Fibers;
using Dordalor.Client.Cache;
using Dordalor.Client.Startup;

namespace Dordalor.Client
{
    /// <summary>
    /// Counts the bytes of the transfers under way from the download and upload channels: a file
    /// joins the totals when its transfer begins, its downloaded bytes follow the positions
    /// reported, and it is complete when downloaded or submitted. The counts start again at zero
    /// once nothing is left to transfer.
    /// </summary>
    public class TransferState : ITransferState, IInitializable
    {
        private readonly object sync = new object();
        private readonly Dictionary<long, long> downloadTotals = new Dictionary<long, long>();
        private readonly Dictionary<long, long> downloadPositions = new Dictionary<long, long>();
        private readonly Dictionary<long, long> uploadTotals = new Dictionary<long, long>();
        private readonly HashSet<long> uploadsCompleted = new HashSet<long>();
        private IFiber fiber;

        public event EventHandler<EventArgs<TransferStateCount>> CountChanged;

        public void Initialize(ServiceLocator serviceLocator)
        {
            // Every handler below runs on this one fiber. The lock is still needed because
            // GetCount can be called from other threads.
            this.fiber = serviceLocator.Threading.CreateNewFiber(this);
            serviceLocator.Download.DownloadingFile.Subscribe(this.fiber, file => this.Change(() =>
            {
                // CloudLength wins over Length. A file with neither adds 0 to the download total.
                this.downloadTotals[file.Id] = file.CloudLength ?? file.Length ?? 0;
                // Starting the same file again restarts its position at 0.
                this.downloadPositions[file.Id] = 0;
            }));
            serviceLocator.Download.DownloadDataTransferred.Subscribe(this.fiber, progress => this.Change(() =>
            {
                // Progress for a file with no total is dropped, for example after a reset. This
                // keeps downloadPositions from holding ids that downloadTotals lacks.
                if (this.downloadTotals.ContainsKey(progress.TrackedFile.Id))
                {
                    this.downloadPositions[progress.TrackedFile.Id] = progress.Position;
                }
            }));
            serviceLocator.Download.DownloadingComplete.Subscribe(this.fiber, file => this.Change(() =>
            {
                if (this.downloadTotals.TryGetValue(file.Id, out var total))
                {
                    // Completion sets the position to the full total, even if the last progress
                    // report fell short of it.
                    this.downloadPositions[file.Id] = total;
                }
            }));
            serviceLocator.Upload.UploadingFile.Subscribe(this.fiber, file => this.Change(() =>
            {
                this.uploadTotals[file.Id] = file.Length ?? 0;
                // A restarted upload no longer counts as completed.
                this.uploadsCompleted.Remove(file.Id);
            }));
            serviceLocator.Sync.FileSubmitted.Subscribe(this.fiber, message => this.Change(() =>
            {
                if (this.uploadTotals.ContainsKey(message.TrackedFile.Id))
                {
                    this.uploadsCompleted.Add(message.TrackedFile.Id);
                }
            }));
        }

        public TransferStateCount GetCount()
        {
            lock (this.sync)
            {
                return new TransferStateCount(
                    this.downloadTotals.Values.Sum(),
                    this.downloadPositions.Values.Sum(),
                    this.uploadTotals.Values.Sum(),
                    this.uploadTotals.Where(kv => this.uploadsCompleted.Contains(kv.Key)).Sum(kv => kv.Value));
            }
        }

        private void Change(Action change)
        {
            TransferStateCount count;
            lock (this.sync)
            {
                change();
                // Monitor locks are re-entrant, so the nested lock in GetCount does not block
                // here.
                count = this.GetCount();
                // Everything transferred: the next transfers are counted from zero.
                if (count.DownloadCompleted >= count.DownloadTotal && count.UploadCompleted >= count.UploadTotal)
                {
                    this.downloadTotals.Clear();
                    this.downloadPositions.Clear();
                    this.uploadTotals.Clear();
                    this.uploadsCompleted.Clear();
                }
            }
            // Raised outside the lock, with the count taken before the reset. Handlers therefore
            // see 100/100, not zeros, and they run without holding the lock.
            this.CountChanged?.Invoke(this, new EventArgs<TransferStateCount>(count));
        }
    }
}
