using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
	/// <summary>
	/// Wire representation of the SFSCreationPolicy.
	/// </summary>
    [DataContract(Namespace = "")]
	public enum SFSCreationPolicy
	{
		/// <summary>
		/// SFS creation policy not known (both NotAllowed and Allowed values).
		/// </summary>
        [EnumMember]
		Unknown = 0,

		/// <summary>
		/// Prohibited to attempt to create SFS. The share link may contain files.
		/// </summary>
        [EnumMember]
		NotAllowed = 1,

		/// <summary>
		/// Allowed to create SFS (will not create one unless user indicates to).
		/// </summary>
        [EnumMember]
		Allowed = 2,
	}
}
