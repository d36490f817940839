/*
 * Short-backed values numbered implicitly 0 to 3, so reordering the members renumbers them.
 */
namespace Dordalor.Client.Rest
{
	public enum ClientPreconfiguredPolicy : short
	{
		Unknown,
		AllMachinesArePreconfigured,
		NoMachinesArePreconfigured,
		SomeMachinesArePreconfigured,
	}
}
