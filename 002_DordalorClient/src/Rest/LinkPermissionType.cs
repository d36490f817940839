using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
	/// <summary>
	/// Wire representation for LinkPermissionType.
	/// </summary>
    [DataContract(Namespace = "")]
	public enum LinkPermissionType : short
	{
		/// <summary>
		/// No permissions given.
		/// </summary>
		None = 0,

		/// <summary>
		/// Read permission (aka "Can view").
		/// </summary>
		Read = 1,

		/// <summary>
		/// Contribute permission.
		/// </summary>
		Contribute = 2,

		/// <summary>
		/// Edit permission (read-write).
		/// </summary>
		Edit = 3,
	}
}
