using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
	/// <summary>
	/// Wire representation for StoragePasswordComplexityPolicy enum.
	/// </summary>
	[DataContract(Namespace = "")]
	public enum StoragePasswordComplexityPolicy
	{
		/// <summary>
		/// Unknown
		/// </summary>
		[EnumMember]
		Unknown = 0,

		/// <summary>
		/// Disabled
		/// </summary>
		[EnumMember]
		Disabled,

		/// <summary>
		/// Enabled
		/// </summary>
		[EnumMember]
		Enabled,
	}
}
