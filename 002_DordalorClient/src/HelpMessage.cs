/*
 * Message carrying no data whose fixed text describes the /? help signal.
 */
namespace Dordalor.Client
{
	public class HelpMessage
	{
		public override string ToString()
		{
			return "This Agent is configured to receive the /? Help signal to exit.";
		}
	}
}
