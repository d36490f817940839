namespace Dordalor.Client.Rest
{
	/// <summary>
	/// Wire representation for syncpoint resharing permission.
	/// </summary>
	public enum SyncPointResharingPermission
	{
		/// <summary>
		/// Resharing not permitted
		/// </summary>
		None = 0,

		/// <summary>
		/// Resharing permitted to anyone.
		/// </summary>
		AllowAll = 1,

		/// <summary>
		/// Only permitted to internal users.
		/// </summary>
		AllowIntended = 2,
	}
}
