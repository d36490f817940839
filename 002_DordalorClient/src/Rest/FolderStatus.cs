using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
	/// <summary>
	/// Folder storage statuses
	/// </summary>
    [DataContract(Namespace = "")]
	public enum FolderStatus : byte
	{
		/// <summary>
		/// No state
		/// </summary>
        [EnumMember]
		None = 0,

		/// <summary>
		/// Existing
		/// </summary>
        [EnumMember]
		Added,

		/// <summary>
		/// Folder has been deleted
		/// </summary>
        [EnumMember]
		Removed = 4,

		/// <summary>
		/// Folder was confirmed by all participants to be removed
		/// </summary>
        [EnumMember]
		ConfirmedRemoved,

		/// <summary>
		/// A end point acknowledging rename of a folder.
		/// </summary>
        [EnumMember]
		MovedOrRenamed
	}
}
