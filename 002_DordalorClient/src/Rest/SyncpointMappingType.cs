using System;
using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
	/// <summary>
	/// Wire representation for SyncpointMappingType.
	/// </summary>
	/// <remarks>
	/// Identifies where a syncpoint is mapped down to within the user's desktop
	/// </remarks>
	[Flags]
    [DataContract(Namespace = "")]
	public enum SyncpointMappingType
	{
		/// <summary>
		/// Mapping type not known
		/// </summary>
        [EnumMember]
		Unknown = 0,
		
		/// <summary>
		/// Syncpoint is mapped to a local path
		/// </summary>
        [EnumMember]
		Local = 0x01,

		/// <summary>
		/// Syncpoint is mapped to the Dordalor Drive
		/// </summary>
        [EnumMember]
		DordalorDrive = 0x02,
	}
}
