/*
 * Short-backed values numbered implicitly 0 to 2, so the default is Unknown.
 */
namespace Dordalor.Client.Rest
{
	public enum IncludeOwnerInFolderNamePolicy : short
	{
		Unknown,
		Included,
		Ignored
	}
}
