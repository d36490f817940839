/*
 * Asks the overlay service whether a fix is needed, and if so renames subkeys under HKLM's
 * ShellIconOverlayIdentifiers. First it strips leading whitespace from every key, then it prepends
 * one space to each key whose name contains the overlay marker text, so those keys sort ahead of
 * names without a space. Each rename goes through RegistryUtilities' copy-then-delete. Explorer in
 * the current session is then killed, and started again if it does not come back on its own. Each
 * outcome is logged and returned as a boolean.
 */
using System;
using System.Diagnostics;
using System.Linq;
using log4net;
using Microsoft.Win32;
using Dordalor.Client.Shell;

namespace Dordalor.Client.ShellIconsFix
{
    /// <summary>
    /// Reorders overlay subkeys so Dordalor entries sort first, then restarts Explorer so it
    /// reloads them.
    /// </summary>
    public class ShellIconsFixer
    {
        private readonly IShellIconOverlay shellIconOverlay;
        private static readonly ILog log = LogManager.GetLogger(typeof(ShellIconsFixer));
        private static readonly TimeSpan WAIT_TIME_BEFORE_VERIFY_EXPLORER_RUNNING = TimeSpan.FromSeconds(3);

        public ShellIconsFixer(IShellIconOverlay shellIconOverlay)
        {
            this.shellIconOverlay = shellIconOverlay ?? throw new ArgumentNullException(nameof(shellIconOverlay));
        }
        public bool FixShellIcons()
        {
            // Any result other than False or Error goes to the default branch and performs the
            // fix.
            var fixRequired = shellIconOverlay.IsShellIconsFixRequired(out string error);

            switch (fixRequired)
            {
                case ShellIconFixRequiredResult.False:
                    log.Info("Dordalor overlay icons don't need to be fixed.");
                    return true;

                case ShellIconFixRequiredResult.Error:
                    log.Warn(error);
                    return false;

                default:
                {
                    try
                    {
                        // Opening the 64-bit view on a 64-bit system reaches the key that 64-bit
                        // Explorer reads, even when this process runs as 32-bit and the default
                        // view would be redirected to WOW6432Node. An access failure throws and is
                        // caught below, which returns false.
                        using (var view = System.Environment.Is64BitOperatingSystem
                                          ? RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64)
                                          : RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                        using (var parentKey = view.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\ShellIconOverlayIdentifiers", RegistryKeyPermissionCheck.ReadWriteSubTree))
                        {
                            if (parentKey == null)
                            {
                                log.Error(@"Cannot open or create registry key: SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\ShellIconOverlayIdentifiers");
                                return false;
                            }

                            // The names are read into an array before any rename, so the loop does
                            // not enumerate a key set it is changing.
                            var subKeyNames = parentKey.GetSubKeyNames();
                            const char SPACE_CHARACTER = ' ';

                            // first - trim the keys
                            foreach (var overlayIconKeyName in subKeyNames)
                            {
                                // An empty trim array trims whitespace, so every leading space is
                                // removed, including from Dordalor keys.
                                var trimmedName = overlayIconKeyName.TrimStart(Array.Empty<char>());
                                if (trimmedName != overlayIconKeyName)
                                {
                                    log.Info($"Trimmed name for overlay icon: {trimmedName}");
                                    RegistryUtilities.RenameSubKey(parentKey, overlayIconKeyName, trimmedName);
                                }
                            }

                            // second - add spaces back to dordalor keys
                            var dordalorKeyNames = from name in parentKey.GetSubKeyNames() where name.IndexOf(@"Dordalor Icon Overlay", StringComparison.OrdinalIgnoreCase) >= 0 select name;
                            foreach (var dordalorKeyName in dordalorKeyNames)
                            {
                                var newName = SPACE_CHARACTER + dordalorKeyName;
                                if (newName != dordalorKeyName)
                                {
                                    RegistryUtilities.RenameSubKey(parentKey, dordalorKeyName, newName);
                                }
                            }

                            // Explorer loads overlay handlers when it starts, so the renames take
                            // effect only after it restarts.
                            RestartExplorer();

                            log.Info("Overlay icons have been fixed. Added spaces to Dordalor Icon Overlay keys and trimmed the rest.");
                            return true;
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error("Cannot fix overlay icons", ex);
                    }
                    return false;
                }
            }
        }

        private static void RestartExplorer()
        {
            // Limiting the kill to the current session leaves Explorer processes of other
            // logged-on users running.
            var sessionId = Process.GetCurrentProcess().SessionId;

            // ToArray fixes the set of matching processes, and HasExited is then checked for each
            // process as the loop reaches it.
            foreach (var process in Process.GetProcessesByName("explorer").Where(p => p.SessionId == sessionId).ToArray().Where(p => !p.HasExited))
            {
                // A process that exits between the check and Kill makes Kill throw
                // InvalidOperationException, which is logged at Debug. Other failures are logged
                // at Warn, and the loop moves on to the next process.
                try
                {
                    process.Kill();
                    process.WaitForExit();
                }
                catch (InvalidOperationException ioe) when (process.HasExited)
                {
                    log.Debug($"Explorer process [Id: {process.Id}] has already exited. No need to kill it.", ioe);
                }
                catch (Exception ex)
                {
                    log.Warn($"Exception killing explorer process [Id: {process.Id}].", ex);
                }
            }

            // Windows normally relaunches the shell by itself after it is killed, and the
            // three-second wait gives it time to do so. explorer.exe is started here only if no
            // Explorer process has appeared in this session.
            System.Threading.Thread.Sleep(WAIT_TIME_BEFORE_VERIFY_EXPLORER_RUNNING);

            var isProcessRunning = Process.GetProcessesByName("explorer")
                                          .Any(p => p.SessionId == sessionId);
            if (!isProcessRunning)
            {
                log.Debug("Explorer didn't restart, restarting explorer");
                Process.Start("explorer.exe");
            }
        }
    }
}
