using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
	/// <summary>
	/// Wire values for QuotaOwnership
	/// </summary>
    [DataContract(Namespace = "")]
	public enum QuotaOwnership
	{
		/// <summary>
		/// Not known
		/// </summary>
        [EnumMember]
		Unknown = 0,

		/// <summary>
		/// Not a quota owner - take storage from someone else
		/// </summary>
        [EnumMember]
		Shared,

		/// <summary>
		/// Quota owner - provide storage to somwone else
		/// </summary>
        [EnumMember]
		Owned
	}
}
