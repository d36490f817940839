using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
	/// <summary>
	/// Supported group search filter types.
	/// </summary>
    [DataContract(Name="GroupFilter")]
	public enum GroupSearchFilterType : byte
	{
		/// <summary>
		/// Not set
		/// </summary>
		Undefined,

		/// <summary>
		/// Search By Group Name Filter
		/// </summary>
        [EnumMember]
		GroupName,

		/// <summary>
		/// Search by Member Filter
		/// </summary>
        [EnumMember]
		Members,

		/// <summary>
		/// Search By Shared Folders Filter
		/// </summary>
        [EnumMember]
		SharedFodlers,

		/// <summary>
		/// Search By Group Members Filter
		/// </summary>
        [EnumMember]
		Quota,

		/// <summary>
		/// Search By Storage Quota Filter
		/// </summary>
        [EnumMember]
		StorageQuotaGb,

		/// <summary>
		/// Search By Policy Set Name
		/// </summary>
        [EnumMember]
		PolicySet,
	}
}
