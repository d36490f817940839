/*
 * Short-backed values numbered implicitly 0 to 2 in declaration order.
 */
namespace Dordalor.Client.Rest
{
	public enum MetadataStreamingPolicy : short
	{
		Unknown,
		LoadAll,
		LoadAllDynamically
	}
}
