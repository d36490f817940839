/*
 * Bundles the shell-facing pieces, shortcut handling and the icon overlay, behind
 * IShellIntegration, and hands shortcut setup and cleanup to its own ShortcutManager.
 */
using Dordalor.Client.OS;
using Dordalor.Client.Startup;
using Dordalor.Client.Windows.Shell;

namespace Dordalor.Client.Windows
{
	public class ShellIntegration : IShellIntegration, IInitializable
	{
		public ShortcutManager ShortcutManager { get; }
		public IShellIconOverlay ShellIconOverlay { get; set; }
		public IWindowsStorageProvider DordalorStorageProvider { get; set; }

		public ShellIntegration()
		{
			ShortcutManager = new ShortcutManager();
		}

		public void Initialize(ServiceLocator serviceLocator)
		{
			ShortcutManager.Initialize(serviceLocator);
			// ShellIconOverlay comes in through its setter and must be assigned before Initialize
			// runs.
			ShellIconOverlay.Initialize(serviceLocator);
		}

		public void SetupShellShortcuts()
		{
			ShortcutManager.ManageLinksShortcut();
	    }

		public void CleanupShellShortcuts()
		{
			ShortcutManager.CleanupShortcutLinks();
		}
	}
}
