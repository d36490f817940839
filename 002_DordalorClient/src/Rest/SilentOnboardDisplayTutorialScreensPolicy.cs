using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
	/// <summary>
	/// Wire representation for SilentOnboardDisplayTutorialScreens enum.
	/// </summary>
    [DataContract(Namespace = "")]
	public enum SilentOnboardDisplayTutorialScreensPolicy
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
