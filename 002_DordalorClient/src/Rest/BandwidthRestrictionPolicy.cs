using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
	/// <summary>
	/// Wire representation for <see cref="BandwidthRestrictionPolicy" /> enum.
	/// </summary>
	public enum BandwidthRestrictionPolicy
	{
		/// <summary>
		/// Unknown.
		/// </summary>
        [EnumMember]
		Unknown = 0,

		/// <summary>
		/// Disabled.
		/// </summary>
        [EnumMember]
		Disabled = 1,

		/// <summary>
		/// Enabled.
		/// </summary>
        [EnumMember]
		Enabled = 2,
	}
}
