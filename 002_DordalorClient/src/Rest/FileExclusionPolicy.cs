using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
	/// <summary>
	/// Wire representation for SyncFileExclusionPolicy.
	/// </summary>
    [DataContract(Namespace = "")]
	public enum FileExclusionPolicy : byte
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
