/*
 * File lock change events. EnumMember gives each serialized name, and Unknown is zero, so a
 * default value maps to it.
 */
using System.Runtime.Serialization;

namespace Dordalor.Client.Events
{
    public enum FileLockEvent
    {
        [EnumMember(Value = "unknown")]
        Unknown = 0,
        [EnumMember(Value = "file_lock_added")]
        FileLockAdded,
        [EnumMember(Value = "file_lock_removed")]
        FileLockRemoved,
        [EnumMember(Value = "file_lock_updated")]
        FileLockUpdated
    }
}
