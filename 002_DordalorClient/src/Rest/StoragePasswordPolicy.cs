using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
	/// <summary>
	/// Wire representation for StoragePasswordPolicy enum.
	/// </summary>
	[DataContract(Namespace = "")]
	public enum StoragePasswordPolicy
	{
		/// <summary>
		/// Unknown
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// Disabled
		/// </summary>
		Disabled,

		/// <summary>
		/// Enabled
		/// </summary>
		Enabled,
	}
}
