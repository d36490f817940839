using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
	/// <summary>
	/// Wire representation for SilentOnboardDefaultLocation enum.
	/// </summary>
	public enum SilentOnboardDefaultLocationPolicy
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
