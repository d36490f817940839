/*
 * Prepends the localized title prefix from Messages directly to a message, adding no separator.
 */
namespace Dordalor.Client
{
	using Dordalor.Client.Resources;

	public static class DordalorTitleHelper
	{
		public static string AddDordalorPrefix( string message )
		{
			return Messages.DordalorTitlePrefix + message;
		}
	}
}
