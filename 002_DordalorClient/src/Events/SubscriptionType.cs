/*
 * Subscription kinds; the single member has value one and serializes as its EnumMember string.
 */
using System.Runtime.Serialization;

namespace Dordalor.Client.Events
{
    internal enum SubscriptionType
    {
        [EnumMember(Value = "file_status")]
        FileStatus = 1
    }
}
