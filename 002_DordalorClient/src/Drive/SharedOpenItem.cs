/*
 * Reference count for one open item on the drive, kept as a set of open handles plus a set of
 * handle additions still in progress, both keyed by FileObj. Whenever a removal leaves both sets
 * empty, the release callback is awaited after the lock is left, since await is not allowed inside
 * lock. Marking a FileObj pending before its handle exists keeps the item from being released in
 * the meantime. FinishAddHandlePending must follow each SetAddFileHandlePending, or the item is
 * never released.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.Versioning;
using System.Threading.Tasks;
using Dordalor.Client.Drive.Interop;

namespace Dordalor.Client.Drive
{
        public class SharedOpenItem<TOpenFileHandle> where TOpenFileHandle : OpenFileHandle
    {
        /// <summary>
        /// Used as a set; the values are always null.
        /// </summary>
        private readonly ConcurrentDictionary<FileObj, object> addFileHandlePendingFileObjs = new();

        private readonly Func<SharedOpenItem<TOpenFileHandle>, Task> openItemReleased;

        private readonly ConcurrentDictionary<FileObj, TOpenFileHandle> openFileHandles = new();

        private readonly object syncRoot = new();

        public SharedOpenItem(string drivePath, IOpenItem openItem,
            Func<SharedOpenItem<TOpenFileHandle>, Task> openItemReleased)
        {
            DrivePath = drivePath;
            OpenItem = openItem;
            this.openItemReleased = openItemReleased;
        }

        public void SetAddFileHandlePending(FileObj fileObj)
        {
            lock (syncRoot)
            {
                // Marking the same FileObj twice leaves one entry, so a single
                // FinishAddHandlePending clears it.
                addFileHandlePendingFileObjs[fileObj] = null!;
            }
        }

        public async Task FinishAddHandlePending(FileObj fileObj)
        {
            bool released;
            lock (syncRoot)
            {
                released = addFileHandlePendingFileObjs.TryRemove(fileObj, out _) && IsUnused();
            }
            if (released)
            {
                await CallOpenItemReleased();
            }            
        }

        public string DrivePath { get; }

        public IOpenItem OpenItem { get; }

        public IEnumerable<TOpenFileHandle> OpenFileHandles
        {
            get { return openFileHandles.Values; }
        }

        public void AddOpenFileHandle(TOpenFileHandle openFileHandle)
        {
            lock (syncRoot)
            {
                // A second handle with the same FileObj is ignored, and the first stays
                // registered.
                openFileHandles.TryAdd(openFileHandle.FileObj, openFileHandle);
            }
        }

        public async Task RemoveFileHandle(TOpenFileHandle openFileHandle)
        {
            bool released;
            lock (syncRoot)
            {
                // Removing an absent handle returns false, so a repeated removal cannot fire the
                // callback a second time.
                released = openFileHandles.TryRemove(openFileHandle.FileObj, out _) && IsUnused();
            }
            if (released)
            {
                await CallOpenItemReleased();
            }
        }

        // Must be called while holding syncRoot.
        private bool IsUnused()
        {
            return openFileHandles.Count == 0 && addFileHandlePendingFileObjs.Count == 0;
        }

        private async Task CallOpenItemReleased()
        {
            // Callers have found both sets empty under the same lock as every change to them, so
            // the two counts are taken as one atomic snapshot.
            var eventHandler = openItemReleased;
            if (eventHandler != null)
            {
                await eventHandler(this);
            }
        }
    }
}
