/*
 * A subscription answer, denied or approved, with its serialized string set by EnumMember.
 */
using System.Runtime.Serialization;

namespace Dordalor.Client.Events
{
    internal enum SubscriptionStatus
    {
        [EnumMember(Value = "denied")]
        Denied,
        [EnumMember(Value = "approved")]
        Approved
    }
}
