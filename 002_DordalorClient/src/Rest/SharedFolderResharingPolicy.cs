using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
	/// <summary>
	/// Wire representation for SFSResharingPolicy
	/// </summary>
    [DataContract(Namespace = "")]
	public enum SharedFolderResharingPolicy : short
	{
		/// <summary>
		///Not set/Unknown.
		/// </summary>
		Unknown = 0x0,

		/// <summary>
		/// Disables share link completely
		/// </summary>
		DisallowAll = 0x1,

		/// <summary>
		/// Share links can only be given to external if the links are read-only
		/// </summary>
		ExternalEditorOnly = 0x2,

		/// <summary>
		/// Allows share links to be given to whoever you like
		/// </summary>
		AllowAll = 0x3,
	}
}
