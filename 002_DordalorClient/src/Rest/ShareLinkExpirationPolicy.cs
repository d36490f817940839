using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
	/// <summary>
	/// Wire representation of SyncLinkExpirationPolicy.
	/// </summary>
    [DataContract(Namespace = "")]
	public enum ShareLinkExpirationPolicy
	{
		/// <summary>
		/// Not received from the service.
		/// </summary>
        [EnumMember]
		Unknown,

		/// <summary>
		/// Enabled
		/// </summary>
        [EnumMember]
		Enabled,

		/// <summary>
		/// Disabled
		/// </summary>
        [EnumMember]
		Disabled,
	}
}
