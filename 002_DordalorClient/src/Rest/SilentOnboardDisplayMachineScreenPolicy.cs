using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
	/// <summary>
	/// Wire representatio for SilentOnboardDisplayMachinScreen enum.
	/// </summary>
    [DataContract(Namespace = "")]
	public enum SilentOnboardDisplayMachineScreenPolicy
	{
		/// <summary>
		/// Unknown
		/// </summary>
        [EnumMember]
		Unknown = 0,

		/// <summary>
		/// Show
		/// </summary>
        [EnumMember]
		Show,

		/// <summary>
		/// Hide
		/// </summary>
        [EnumMember]
		Hide,
	}
}
