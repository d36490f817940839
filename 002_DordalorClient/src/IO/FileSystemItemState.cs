/*
 * Bit flags for a path's state that combine freely; for example, Mapped plus Synchronized gives
 * 17.
 */
using System;

namespace Dordalor.Client.IO
{
    [Flags]
    public enum FileSystemItemState
    {
        None = 0,
        Mapped = 1,
        Contained = 2,
        Excluded = 4,
        Loading = 8,
        Synchronized = 16,
        Shared = 32,
        ExcludedExactly = 64,
        ImplicitlyMapped = 128
    }
}
