using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
	/// <summary>
	/// Wire representation for SilentOnboard enum.
	/// </summary>
	public enum SilentOnboardPolicy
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
