using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
	/// <summary>
	/// Wire representation for storage token type.
	/// </summary>
	/// <remarks>
	/// Semantics on storage tokens:
	/// * Access (short) tokens used for resource access/manipulation, 
	///		20 minutes.
	/// * Refresh (long) tokens used for token renewal, 90 days.
	/// </remarks>
	public enum StorageTokenType
	{
		/// <summary>
		/// Refresh (long) token.
		/// </summary>
		[EnumMember(Value = "long")]
		Refresh,

		/// <summary>
		/// Access (short) token.
		/// </summary>
		[EnumMember(Value = "short")]
		Access
	}
}
