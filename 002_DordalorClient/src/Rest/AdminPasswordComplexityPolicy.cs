/*
 * Admin password complexity setting, serialized by member name with an empty data-contract
 * namespace.
 */
using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
    [DataContract(Namespace="")]
    public enum AdminPasswordComplexityPolicy
    {
        [EnumMember]
        Unknown,

        [EnumMember]
        Disabled,

        [EnumMember]
        Enabled
    }
}
