using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
	/// <summary>
	/// Wire representation for relevant DLP policy reaction.
	/// </summary>
    [DataContract(Namespace = "")]
	public enum WopiPolicy : byte
	{
		/// <summary>
		/// Unknown policy.
		/// </summary>
        [EnumMember]
		Unknown = 0,
		/// <summary>
		/// Enabled
		/// </summary>
        [EnumMember]
		Enabled = 1,
		/// <summary>
		/// Disabled
		/// </summary>
        [EnumMember]
		Disabled = 2,
	}
}
