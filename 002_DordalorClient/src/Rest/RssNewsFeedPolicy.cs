/*
 * Byte-backed RSS news feed setting; Unknown is zero and the default.
 */
using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
    [DataContract(Namespace = "")]
    public enum RssNewsFeedPolicy : byte
    {
        [EnumMember]
        Unknown,

        [EnumMember]
        Disabled,

        [EnumMember]
        Enabled
    }
}
