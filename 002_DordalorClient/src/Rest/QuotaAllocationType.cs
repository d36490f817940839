using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
	/// <summary>
	/// Wire values for QuotaAllocationType.
	/// </summary>
    [DataContract(Namespace = "")]
	public enum QuotaAllocationType
	{
		/// <summary>
		/// Not known
		/// </summary>
        [EnumMember]
		Unknown = 0,

		/// <summary>
		/// Quota resides on the Group Library
		/// </summary>
        [EnumMember]
		GroupQuota,

		/// <summary>
		/// Quota resides on the SV
		/// </summary>
        [EnumMember]
		StorageVaultQuota,
	}
}
