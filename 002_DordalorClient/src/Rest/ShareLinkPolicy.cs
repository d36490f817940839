using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
	/// <summary>
	/// Wire representation of SyncLinkPolicy.
	/// </summary>
    [DataContract(Namespace = "")]
	public enum ShareLinkPolicy : short
	{
		/// <summary>
		/// Unknown.
		/// </summary>
		Unknown = 0x0,

		/// <summary>
		/// Disables share link completely
		/// </summary>
		DisallowAll = 0x1,

		/// <summary>
		/// Share links can only be given to people within the organisation
		/// </summary>
		InternalOnly = 0x2,

		/// <summary>
		/// Allows share links to be given to whoever you like
		/// </summary>
		AllowAll = 0x3,

		/// <summary>
		/// Unable to delegate the share link intend the user
		/// </summary>
		IntendedOnly = 0x4,
	}
}
