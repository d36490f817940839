/*
 * Password complexity values numbered implicitly 0 to 2, so the default is Unknown.
 */
namespace Dordalor.Client.Rest
{
	public enum ShareLinkPasswordComplexity
	{
		Unknown,
		Default,
		Complex
	}
}
