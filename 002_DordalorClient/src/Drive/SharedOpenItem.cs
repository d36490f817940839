using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.Versioning;
using System.Threading.Tasks;
using Dordalor.Client.Drive.Interop;

namespace Dordalor.Client.Drive
{
        /// <summary>
        /// Counts the handles open on one item and raises the release callback once no handles
        /// remain, whether added or still pending.
        /// </summary>
        public class SharedOpenItem<TOpenFileHandle> where TOpenFileHandle : OpenFileHandle
    {
        private readonly ConcurrentDictionary<FileObj, object> addFileHandlePendingFileObjs = new();

        private readonly Func<SharedOpenItem<TOpenFileHandle>, Task> openItemReleased;

        private readonly ConcurrentDictionary<FileObj, TOpenFileHandle> openFileHandles = new();

        public SharedOpenItem(string drivePath, IOpenItem openItem,
            Func<SharedOpenItem<TOpenFileHandle>, Task> openItemReleased)
        {
            DrivePath = drivePath;
            OpenItem = openItem;
            this.openItemReleased = openItemReleased;
        }

        /// <summary>
        /// Counts the coming handle as present, so that the item is not released before it is
        /// added.
        /// </summary>
        public void SetAddFileHandlePending(FileObj fileObj)
        {
            // The dictionary is used as a set; the value is never read.
            addFileHandlePendingFileObjs[fileObj] = null!;
        }

        public async Task FinishAddHandlePending(FileObj fileObj)
        {
            // Only a pending entry that was actually removed can trigger release, so a duplicate
            // call does nothing.
            if (addFileHandlePendingFileObjs.TryRemove(fileObj, out _))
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
            // A second handle for the same FileObj is dropped silently.
            openFileHandles.TryAdd(openFileHandle.FileObj, openFileHandle);
        }

        public async Task RemoveFileHandle(TOpenFileHandle openFileHandle)
        {
            if (openFileHandles.TryRemove(openFileHandle.FileObj, out _))
            {
                await CallOpenItemReleased();
            }
        }

        private async Task CallOpenItemReleased()
        {
            // Both sets must be empty; the two counts are read apart, so they are not taken as one
            // atomic snapshot.
            if (openFileHandles.Count == 0 && addFileHandlePendingFileObjs.Count == 0)
            {
                var eventHandler = openItemReleased;
                if (eventHandler != null)
                {
                    await eventHandler(this);
                }
            }

        }
    }
}
