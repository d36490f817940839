using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
	/// <summary>
	/// Wire representation for the source of an event.
	/// </summary>
    [DataContract(Namespace = "")]
	public enum EventSource : byte
	{
		/// <summary>
		/// Unknown
		/// </summary>
        [EnumMember]
		Unknown = 0,

		/// <summary>
		/// Other
		/// </summary>
        [EnumMember]
		Other,

		/// <summary>
		/// Same as the source machine
		/// </summary>
        [EnumMember]
		SameAsSourceMachine,

		/// <summary>
		/// Same as the source user
		/// </summary>
        [EnumMember]
		SameAsSourceUser,
	}
}
