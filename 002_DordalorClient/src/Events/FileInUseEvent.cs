/*
 * File-in-use event kinds, with serialized names taken from EnumMember. Unknown is zero, the
 * default value.
 */
using System.Runtime.Serialization;

namespace Dordalor.Client.Events
{
    public enum FileInUseEvent
    {
        [EnumMember(Value = "unknown")]
        Unknown = 0,
        [EnumMember(Value = "open")]
        Open,
        [EnumMember(Value = "edit")]
        Edit,
        [EnumMember(Value = "close")]
        Close
    }
}
