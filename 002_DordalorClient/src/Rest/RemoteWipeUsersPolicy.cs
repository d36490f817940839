/*
 * Byte-backed remote wipe setting, serialized by name under an empty data-contract namespace.
 */
using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
    [DataContract(Namespace="")]
    public enum RemoteWipeUsersPolicy : byte
    {
        [EnumMember]
        Unknown,

        [EnumMember]
        Disabled,

        [EnumMember]
        Enabled
    }
}
