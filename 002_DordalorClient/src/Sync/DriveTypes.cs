/*
 * Kinds of drive a path may sit on, ending with Unknown.
 */
using System.Collections.Immutable;

namespace Dordalor.Client.Sync
{
    public enum DriveTypes
    {
        Fixed,
        Removable,
        External,
        Network,
        UNCPath,
        Unknown,
    }
}
