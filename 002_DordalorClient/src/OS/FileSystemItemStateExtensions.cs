/*
 * Adds flag tests on FileSystemItemState values: Has checks that all given bits are set, HasAny
 * that at least one is.
 */
using System.Runtime.CompilerServices;

namespace Dordalor.Client.OS
{
    public static class FileSystemItemStateExtensions
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool Has(this FileSystemItemState fileSystemItemStates, FileSystemItemState flags)
        {
            // With empty flags this returns true for any state.
            return (fileSystemItemStates & flags) == flags;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasAny(this FileSystemItemState fileSystemItemStates, FileSystemItemState flags)
        {
            // With empty flags this always returns false.
            return (fileSystemItemStates & flags) != 0;
        }
    }
}
