using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
	/// <summary>
	/// Specifies the type of syncpoint.
	/// </summary>
    [DataContract(Namespace = "")]
	public enum SyncPointType : byte
	{
		/// <summary>
		/// A My Documents Shared Folder
		/// </summary>
        [EnumMember]
		MyDocuments = 0x1,

		/// <summary>
		/// A My Music Shared Folder
		/// </summary>
        [EnumMember]
		MyMusic = 0x2,

		/// <summary>
		/// A My Pictures Shared Folder
		/// </summary>
        [EnumMember]
		MyPictures = 0x3,

		/// <summary>
		/// A Desktop Shared Folder
		/// </summary>
        [EnumMember]
		Desktop = 0x4,

		/// <summary>
		/// A Favorites Shared Folder
		/// </summary>
        [EnumMember]
		Favorites = 0x5,

		/// <summary>
		/// A Custom folder
		/// </summary>
        [EnumMember]
		Custom = 0x6,

		/// <summary>
		/// A Dordalor Drive folder
		/// </summary>
        [EnumMember]
		DordalorDrive = 0x8,
	}
}
