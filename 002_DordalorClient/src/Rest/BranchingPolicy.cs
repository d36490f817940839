/*
 * Byte-backed branching setting; Unknown is zero, so it is the default value.
 */
using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
    [DataContract(Namespace = "")]
    public enum BranchingPolicy : byte
    {
        [EnumMember]
        Unknown,

        [EnumMember]
        Disabled,

        [EnumMember]
        All
    }
}
