namespace Dordalor.Client.Rest.DAS
{
	/// <summary>
	/// Represents a DAS scanning result type of a file.
	/// </summary>
	public enum DasScanResultType : byte
	{
		/// <summary>
		/// The file is not applicable for scanning thus details are unavailable.
		/// </summary>
		NotApplicable = 0,

		/// <summary>
		/// Sensitive - this indicated that a file is blocked because it triggers one or more DLP policies that are blocking syncing the file.
		/// </summary>
		Sensitive,

		/// <summary>
		/// Insensitive - indicates that a file would have been blocked if DLP is set to non-audit-only; however because DLP is set to disabled or audit-only then no such DLP policies are triggered.
		/// </summary>
		Insensitive,

		/// <summary>
		/// Unclassified - indicates that a file is pending DAS scanning.
		/// </summary>
		Unclassified,
	}
}
