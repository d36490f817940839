using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
	/// <summary>
	/// Wire representation for DesktopOpenInOfficeOnlinePolicy enum.
	/// </summary>
    [DataContract(Namespace = "")]
	public enum DesktopOpenInOfficeOnlinePolicy : byte
	{
		/// <summary>
		/// Not defined; assuming disabled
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
