/*
 * Byte-backed website access restriction setting, serialized by name with an empty data-contract
 * namespace.
 */
using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
    [DataContract(Namespace = "")]
    public enum RestrictWebsiteAccessPolicy : byte
    {
        [EnumMember]
        Unknown,

        [EnumMember]
        Disabled,

        [EnumMember]
        Enabled
    }
}
