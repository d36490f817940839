using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
	/// <summary>
	/// Wire representation for ShareResourceType.
	/// </summary>
    [DataContract(Namespace = "")]
	public enum ShareResourceType : short
	{
		/// <summary>
		/// Invalid share type (should not happen from the service)
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// Link is a file
		/// </summary>
		File,

		/// <summary>
		/// Link is a folder.
		/// </summary>
		Folder,
	}
}
