/*
 * Account status values numbered explicitly 0 to 6, so the default is Unknown.
 */
namespace Dordalor.Client.Rest
{
	public enum AccountStatus
	{
		Unknown = 0,
		Disabled = 1,
		Enabled = 2,
		Delinquent = 3,
		PendingActivation = 4,
		Unverified = 5,
		Suspended = 6,
	}
}
