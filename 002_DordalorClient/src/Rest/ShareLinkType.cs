using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
	/// <summary>
	/// Wire representation for ShareLinkType.
	/// </summary>
    [DataContract(Namespace = "")]
	public enum ShareLinkType : short
	{
		/// <summary>
		/// Unknown type (should not be returned by the service).
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// Link being an attachment in an e-mail.
		/// </summary>
		AttachmentLink = 1,

		/// <summary>
		/// Link being a share link prior to acceptance
		/// </summary>
		ShareLink = 2,

		/// <summary>
		/// Link being an shortcut after acceptance
		/// </summary>
		Shortcut = 3,

		/// <summary>
		/// Link that brings you into an application without a file context
		/// </summary>
		DeepLink,
	}
}
