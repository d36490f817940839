/*
 * Folder to submit, convertible to a REST folder for a sync point.
 */
using System;
using Dordalor.Client.Sync;

namespace Dordalor.Client
{
    public interface ISubmitFolder : IEquatable<ISubmitFolder>
    {
        string Path { get; }
        Rest.FolderStatus Status { get; }
        Rest.Folder ToFolder(SyncPoint syncPoint);
    }
}
