using System;
using Dordalor.Client.Cache;
using Dordalor.Client.IO;

namespace Dordalor.Client.OS
{
    /// <summary>
    /// The state a file or folder is now shown with (synced, syncing, excluded ...).
    /// </summary>
    public class FileSystemItemStateChangedEventArgs : EventArgs
    {
        public FileSystemItemStateChangedEventArgs(SyncPath syncPath, FileSystemItemState fileSystemState)
        {
            SyncPath = syncPath;
            FileSystemState = fileSystemState;
        }

        public SyncPath SyncPath { get; }

        public FileSystemItemState FileSystemState { get; }

        public override string ToString() => $"{SyncPath}: {FileSystemState}";
    }
}
