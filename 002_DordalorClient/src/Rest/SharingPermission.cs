namespace Dordalor.Client.Rest
{
	/// <summary>
	/// Describes permissions for a share point participant.
	/// </summary>
	public enum SharingPermission
	{
		/// <summary>
		/// No permission
		/// </summary>
		None = 0,

		/// <summary>
		/// Read Write
		/// </summary>
		ReadWrite = 1,

		/// <summary>
		/// Can Contribute
		/// </summary>
		Contributor = 2,

		/// <summary>
		/// Read Only
		/// </summary>
		ReadOnly = 3
	}
}
