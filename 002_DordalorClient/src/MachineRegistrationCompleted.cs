/*
 * Data-free signal that machine registration finished, with a fixed text form.
 */
namespace Dordalor.Client
{
	public class MachineRegistrationCompleted
	{
		public override string ToString()
		{
			return "The MachineRegistrationCompleted event has occurred.";
		}
	}
}
