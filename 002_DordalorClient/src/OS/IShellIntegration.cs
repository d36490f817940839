/*
 * Contract for setting up and cleaning up shell shortcuts.
 */
namespace Dordalor.Client.OS
{
	public interface IShellIntegration
	{
		void SetupShellShortcuts();
		void CleanupShellShortcuts();
	}
}
