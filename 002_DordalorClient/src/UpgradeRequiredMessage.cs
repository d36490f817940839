/*
 * Data-free notice that an upgrade is available and some folders may be unavailable meanwhile.
 */
namespace Dordalor.Client
{
	public class UpgradeRequiredMessage
	{
		public override string ToString()
		{
			return "A new version of the Dordalor client is available to install. Until you upgrade, some folders may be unavailable.";
		}
	}
}
