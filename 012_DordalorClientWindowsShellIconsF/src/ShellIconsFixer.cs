/*
 * Moves the Dordalor overlay handlers ahead of the other handlers in Explorer's
 * ShellIconOverlayIdentifiers list. It renames their registry keys so they start with one more
 * leading space than the first other handler key. The injected IShellIconOverlay decides whether
 * any work is needed. Explorer is then restarted in the current session, so it reloads the list.
 */
using log4net;
using Microsoft.Win32;
using Dordalor.Client.Windows.Shell;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;


namespace Dordalor.Client.Windows.ShellIconsFix
{
    public class ShellIconsFixer
    {
        private const string SHELL_EXTENSIONS_REG_PATH = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\ShellIconOverlayIdentifiers";

        private const string OVERLAY_KEY_NAME_PREFIX = "Dordalor Icon Overlay";

        public ShellIconsFixer(IShellIconOverlay shellIconOverlay)
        {
            this.shellIconOverlay = shellIconOverlay ?? throw new ArgumentNullException(nameof(shellIconOverlay));
        }

        public bool FixShellIcons()
        {
            // When no fix is needed, it returns success without touching the registry or Explorer.
            if (!shellIconOverlay.IsShellIconsFixNeeded())
            {
                log.Info("Overlay icons don't need to be fixed.");
                return true;
            }

            try
            {
                // Uses the 64-bit view on a 64-bit OS, so a 32-bit process edits the key Explorer
                // reads and not the WOW6432Node copy.
                RegistryKey baseKey = Environment.Is64BitOperatingSystem ?
                    RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64) :
                    RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);

                using (baseKey)
                {
                    // Creates the path if it is absent and opens the whole subtree for writing,
                    // which the renames below need.
                    using (var rootKey = baseKey.CreateSubKey(SHELL_EXTENSIONS_REG_PATH, RegistryKeyPermissionCheck.ReadWriteSubTree))
                    {
                        if (rootKey == null)
                        {
                            log.Error("Cannot open or create registry key: " + SHELL_EXTENSIONS_REG_PATH);
                            return false;
                        }

                        var keyNames = rootKey.GetSubKeyNames();

                        // Example: if the first non-Dordalor key is "  SomeOverlay" (2 spaces),
                        // the prefix is 3 spaces; with no other keys, it is 1.
                        int spacesForPrefix = GetCountSpacesNeededForPrefix(keyNames);
                        var prefix = new string(' ', spacesForPrefix);

                        // Matches the prefix anywhere in the name and ignores case, so keys
                        // already padded by an earlier run are found again.
                        var existingDordalorOverlayKeys = keyNames
                            .Where(name => name.IndexOf(OVERLAY_KEY_NAME_PREFIX, StringComparison.OrdinalIgnoreCase) >= 0)
                            .ToArray();

                        foreach (var dordalorOverlayKey in existingDordalorOverlayKeys)
                        {
                            // Strips existing padding before adding the new prefix, e.g. "
                            // Dordalor Icon Overlay 1" with 3 spaces becomes "   Dordalor Icon
                            // Overlay 1".
                            var newKeyName = prefix + dordalorOverlayKey.TrimStart();
                            // Skips keys that already have exactly this padding, such as when the
                            // cap was reached on a previous run.
                            if (newKeyName != dordalorOverlayKey)
                            {
                                RegistryUtilities.RenameSubKey(rootKey, dordalorOverlayKey, newKeyName);
                            }
                        }

                        // Explorer restarts even when no key was renamed.
                        RestartExplorer();

                        log.Info($"Overlay icons have been fixed. Added {spacesForPrefix} spaces to {OVERLAY_KEY_NAME_PREFIX} keys.");
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from registry access or the Explorer restart is logged here and
                // ends in a false result.
                log.Error("Cannot fix overlay icons", ex);
            }

            return false;
        }

        /// <summary>
        /// Looks only at the first non-Dordalor key in GetSubKeyNames order, not the most padded
        /// one. The result is one more than that key's leading whitespace, capped at
        /// ShellIconOverlay.MAX_LEADING_SPACES_IN_KEY_NAME; at the cap, Dordalor keys can only tie.
        /// </summary>
        private int GetCountSpacesNeededForPrefix(string[] keyNames)
        {
            string otherOverlayIconRegKeyName = keyNames.FirstOrDefault(z => z.IndexOf(OVERLAY_KEY_NAME_PREFIX, StringComparison.OrdinalIgnoreCase) < 0);

            int countSpacesForPrefix = 0;
            if (otherOverlayIconRegKeyName != null)
            {
                // TakeWhile(char.IsWhiteSpace) counts any leading whitespace, tabs included, while
                // the prefix is built from spaces only.
                countSpacesForPrefix = otherOverlayIconRegKeyName.TakeWhile(char.IsWhiteSpace).Count();
            }

            if (countSpacesForPrefix >= ShellIconOverlay.MAX_LEADING_SPACES_IN_KEY_NAME)
            {
                log.Warn("Cannot increase the number of spaces. The limit is reached.");
                return ShellIconOverlay.MAX_LEADING_SPACES_IN_KEY_NAME;
            }

            return ++countSpacesForPrefix;
        }

        /// <summary>
        /// Kills every Explorer process in this process's session, waits three seconds, then starts
        /// explorer.exe only if none is running in the session again.
        /// </summary>
        private static void RestartExplorer()
        {
            int currentSessionId = Process.GetCurrentProcess().SessionId;

            // ToArray fixes the session-filtered set before HasExited is checked, so each process
            // is evaluated once.
            var explorerProcesses = Process.GetProcessesByName("explorer")
                .Where(p => p.SessionId == currentSessionId)
                .ToArray()
                .Where(p => !p.HasExited);

            foreach (var explorerProcess in explorerProcesses)
            {
                try
                {
                    // A process can exit between the filter and Kill; the filtered catch treats
                    // that case as harmless.
                    explorerProcess.Kill();
                    explorerProcess.WaitForExit();
                }
                catch (InvalidOperationException ex) when (explorerProcess.HasExited)
                {
                    log.Debug($"Explorer process [Id: {explorerProcess.Id}] has already exited. No need to kill it.", ex);
                }
                catch (Exception ex)
                {
                    log.Warn($"Exception killing explorer process [Id: {explorerProcess.Id}].", ex);
                }
            }

            Thread.Sleep(WAIT_TIME_BEFORE_VERIFY_EXPLORER_RUNNING);

            //if for some reason explorer didn't restart, restart it now
            if (!Process.GetProcessesByName("explorer").Any(p => p.SessionId == currentSessionId))
            {
                log.Debug("Explorer didn't restart, restarting explorer");
                Process.Start("explorer.exe");
            }
        }

        private static readonly ILog log = LogManager.GetLogger(typeof(ShellIconsFixer));

        private static readonly TimeSpan WAIT_TIME_BEFORE_VERIFY_EXPLORER_RUNNING = TimeSpan.FromSeconds(3); //sec

        private readonly IShellIconOverlay shellIconOverlay;
    }
}
