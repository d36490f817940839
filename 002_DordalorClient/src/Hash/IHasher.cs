/*
 * Exposes the tracked files queued for hashing as a read-only enumerable.
 */
using System.Collections.Generic;

namespace Dordalor.Client.Hash
{
    using Cache;

    public interface IHasher
    {
        IEnumerable<TrackedFile> HashQueue { get; }
    }
}
