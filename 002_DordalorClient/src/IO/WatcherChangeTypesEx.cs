/*
 * Flag tests for WatcherChangeTypes: Has needs every bit of flags set, HasAny at least one.
 */
using System.IO;
using System.Runtime.CompilerServices;

namespace Dordalor.Client.IO
{
    public static class WatcherChangeTypesEx
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool Has(this WatcherChangeTypes watcherChangeTypes, WatcherChangeTypes flags)
        {
            // With Created|Changed, Has(Created|Deleted) is false but HasAny is true; empty flags
            // give Has true.
            return (watcherChangeTypes & flags) == flags;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasAny(this WatcherChangeTypes watcherChangeTypes, WatcherChangeTypes flags)
        {
            return (watcherChangeTypes & flags) != 0;
        }
    }
}
