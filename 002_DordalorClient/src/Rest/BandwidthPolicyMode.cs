namespace Dordalor.Client.Rest
{
	/// <summary>
	/// The default value zero maps to Unknown, not NoLimit.
	/// </summary>
	public enum BandwidthPolicyMode
	{
		// unknown
		Unknown = 0,
		// no limit
		NoLimit = 1,
		// static
		Static = 2,
		// network-based
		NetworkBased = 3,
	}
}
