namespace Dordalor.Client.Rest.DAS
{
	/// <summary>
	/// DAS type enum.
	/// </summary>
	public enum DasType : byte
	{
		/// <summary>
		/// Unknown type.
		/// </summary>
		Unknown,
		/// <summary>
		/// DLP service type.
		/// </summary>
		DLP,
		/// <summary>
		/// AVS service type.
		/// </summary>
		AVS = 6, // this *should* have been 2
	}
}
