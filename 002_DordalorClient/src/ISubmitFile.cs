/*
 * File to submit, with its path, status and synchronized flag, convertible to a REST file for a
 * given sync point.
 */
using System;
using Dordalor.Client.Rest;
using Dordalor.Client.Sync;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;

namespace Dordalor.Client
{
    public interface ISubmitFile : IEquatable<ISubmitFile>
    {
        bool Synchronized { get; }
        string Path { get; }
        Rest.FileStatus Status { get; }
        Rest.File ToFile(SyncPoint syncPoint);
    }
}
