using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
	/// <summary>
	/// File storage statuses
	/// </summary>
    [DataContract(Namespace = "")]
	public enum FileStatus : byte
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
		/// Changed
		/// </summary>
        [EnumMember]
		Updated,

		/// <summary>
		/// File has been deleted
		/// </summary>
        [EnumMember]
		Removed,

		/// <summary>
		/// File has been ignored from Dordalor
		/// </summary>
        [EnumMember]
		Ignored,

		/// <summary>
		/// File was confirmed by all participants to be removed
		/// </summary>
        [EnumMember]
		ConfirmedRemoved,

		/// <summary>
		/// A end point acknowledging rename of a file.
		/// </summary>
        [EnumMember]
		MovedOrRenamed
	}
}
