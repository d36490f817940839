using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
	/// <summary>
	/// Wire representation for SilentOnboardDisplayCustomFolderScreen enum.
	/// </summary>
    [DataContract(Namespace = "")]
	public enum SilentOnboardDisplayCustomFolderScreenPolicy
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
