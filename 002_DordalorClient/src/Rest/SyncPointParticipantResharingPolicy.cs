namespace Dordalor.Client.Rest
{
	/// <summary>
	/// Wire representation for the syncpoint participant re-sharing
	/// related policy values.
	/// </summary>
	public enum SyncPointParticipantResharingPolicy
	{
		/// <summary>
		/// Unknown.
		/// </summary>
		None = 0,

		/// <summary>
		/// Disallow re-sharing.
		/// </summary>
		Disallow = 1,

		/// <summary>
		/// Allow editors to re-share.
		/// </summary>
		EditorOnly = 2,

		/// <summary>
		/// Allow all participants to re-share.
		/// </summary>
		Allow = 3,
	}
}
