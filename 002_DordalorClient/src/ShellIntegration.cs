/*
 * Groups the shell-facing helpers behind one object. It builds a ShortcutManager and a
 * SharedFolderIconManager itself, while ShellIconOverlay and DordalorStorageProvider are assigned
 * from outside. Initialize passes the service locator on to the three helpers, and both
 * IShellIntegration methods hand off to the shortcut manager.
 */
using Retlang.Channels;
using Dordalor.Client.Drive;
using Dordalor.Client.OS;
using Dordalor.Client.Shell;
using Dordalor.Client.Startup;

namespace Dordalor.Client
{
    /// <summary>
    /// 	Provides a basic exposure to shell integration functions.
    /// </summary>
    public class ShellIntegration : IShellIntegration, IInitializable
    {

        #region Properties

        public ShortcutManager ShortcutManager { get; }
        public IShellIconOverlay ShellIconOverlay { get; set; }
        /// <summary>
        /// ShortcutManager.Initialize reads this property through the service locator, so it must
        /// be set before Initialize runs. Assigning it later does not reach the shortcut manager.
        /// </summary>
        public IWindowsStorageProvider DordalorStorageProvider { get; set; }
        public SharedFolderIconManager SharedFolderIconManager { get; }
        #endregion

        public ShellIntegration()
        {
            this.ShortcutManager = new ShortcutManager();
            this.SharedFolderIconManager = new SharedFolderIconManager();
        }

        #region IInitializable

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.ShortcutManager.Initialize(serviceLocator);
            // ShellIconOverlay is not created in the constructor, so it must be assigned before
            // this call.
            this.ShellIconOverlay.Initialize(serviceLocator);
            this.SharedFolderIconManager.Initialize(serviceLocator);
        }

        #endregion

        #region IShellIntegration

        public void SetupShellShortcuts()
        {
            this.ShortcutManager.ManageLinksShortcut();
        }

        public void CleanupShellShortcuts()
        {
            this.ShortcutManager.CleanupShortcutLinks();
        }

        #endregion

    }
}
