/*
 * Admin IP restriction setting, serialized by member name under an empty data-contract namespace.
 */
using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
    [DataContract(Namespace = "")]
    public enum AdminIpRestrictionPolicy
    {
        [EnumMember]
        Unknown,

        [EnumMember]
        Disabled,

        [EnumMember]
        Enabled
    }
}
