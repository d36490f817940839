/*
 * Lists the two operating systems the client distinguishes: Mac and Windows.
 */
namespace Dordalor.Client
{
	public enum OSType
	{
		Mac,
		Windows
	}
}
