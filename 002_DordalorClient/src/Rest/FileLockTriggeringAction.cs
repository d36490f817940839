using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
	/// <summary>
	/// Wire representation for FileLockTriggeringActionEnum.
	/// </summary>
	public enum FileLockTriggeringAction : byte
	{
		/// <summary>
		/// Not defined
		/// </summary>
        [EnumMember]
		Unknown = 0x0,

		/// <summary>
		/// Lock files when opening file from Dordalor Tab within Outlook, Word, PowerPoint etc
		/// </summary>
        [EnumMember]
		WinClientAppTab = 0x01,

		/// <summary>
		/// Lock files when opening file from Dordalor Shell menu within Windows Explorer
		/// </summary>
        [EnumMember]
		WinClientShellMenu = 0x02,

		/// <summary>
		/// Lock files from the in-use popup, at the user's request
		/// </summary>
        [EnumMember]
		UserRequested = 0x03,
	}
}
