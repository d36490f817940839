/*
 * Byte-backed Active Directory enforcement level; Unknown is zero, followed by Disabled, Liberal
 * and Strict.
 */
using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
    [DataContract(Namespace = "")]
    public enum EnforceClientMemberActiveDirectoryPolicy : byte
    {
        [EnumMember]
        Unknown,

        [EnumMember]
        Disabled,

        [EnumMember]
        Liberal,

        [EnumMember]
        Strict
    }
}
