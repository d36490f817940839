/*
 * Restarts Windows Explorer in the current session when either of two values differs from what
 * registry settings remember: the hash of the shell extension DLL beside this assembly, or the
 * storage provider CLSID. The hash is computed with the service locator's hasher and kept as
 * Base64. The remembered values are updated only after a restart, and no restart happens while a
 * reboot is scheduled. In every case Explorer is started if none is running in the session. Any
 * failure after the null checks is logged, not thrown.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using log4net;

namespace Dordalor.Client
{
    public static class PluginUpdater
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(PluginUpdater));

        /// <summary>
        /// The DLL is looked up in the directory of this assembly.
        /// </summary>
        private const string SHELL_EXTENSION_FILENAME_64 = "DordalorShellExt.dll";

        public static void RestartExplorerIfNeeded(ServiceLocator serviceLocator, RegistrySettings registrySettings)
        {
            if (serviceLocator == null)
            {
                throw new ArgumentNullException(nameof(serviceLocator));
            }

            if (registrySettings == null)
            {
                throw new ArgumentNullException(nameof(registrySettings));
            }

            try
            {
                var shellExtensionPath = Path.Combine(
                    Path.GetDirectoryName(typeof(PluginUpdater).Assembly.Location),
                    SHELL_EXTENSION_FILENAME_64);

                if (!File.Exists(shellExtensionPath))
                {
                    log.Warn("Shell extension file not found, Windows Explorer integration will be missing.");
                    return;
                }

                var hasher = serviceLocator.Hash.ConstructHasher();
                hasher.Initialize();

                var content = File.ReadAllBytes(shellExtensionPath);
                hasher.TransformFinalBlock(content, 0, content.Length);

                string currentPluginHash = Convert.ToBase64String(hasher.Hash);

                // The cast requires the concrete ShellIntegration type. If it fails, the exception
                // is caught and logged below.
                var provider = ((ShellIntegration)serviceLocator.OS.ShellIntegration).DordalorStorageProvider;
                // Either change counts. A DLL that is byte-for-byte the same but registered under
                // a new provider CLSID still triggers a restart.
                bool pluginUpdated =
                    currentPluginHash != registrySettings.PluginHash ||
                    provider.CLSID != registrySettings.ShellStorageProviderClsId;

                // While a reboot is pending, the stored values stay old, so the same check fires
                // again on a later call.
                if (pluginUpdated && !serviceLocator.Platform.IsRebootScheduled)
                {
                    log.Info("Plugin has been updated, going to restart explorer");
                    RestartExplorer();

                    // These are written only after RestartExplorer returns. If anything throws
                    // earlier, the values stay old and the restart is attempted again on the next
                    // call.
                    registrySettings.PluginHash = currentPluginHash;
                    registrySettings.ShellStorageProviderClsId = provider.CLSID;
                }

                VerifyExplorerRunning();
            }
            catch (Exception ex)
            {
                log.Error("Plugin update check failed", ex);
            }
        }

        private static void RestartExplorer()
        {
            var sessionId = Process.GetCurrentProcess().SessionId;
            // Only explorer instances in this process's session are killed, so other logged-on
            // users are untouched.
            foreach (var p in Process.GetProcessesByName("explorer").Where(p => p.SessionId == sessionId).ToArray().Where(p => !p.HasExited))
            {
                try
                {
                    p.Kill();
                    p.WaitForExit();
                }
                catch (InvalidOperationException ioe) when(p.HasExited)
                {
                    log.Debug($"Can't kill explorer {p.Id} because it is already exited", ioe);
                }
                catch (Exception ex)
                {
                    log.Warn($"Failed to kill explorer {p.Id} and wait for exit", ex);
                }
            }

            // A fixed 3 second pause runs before the caller checks for a running explorer and
            // starts one if none is found.
            Thread.Sleep(TimeSpan.FromSeconds(3));
        }

        private static void VerifyExplorerRunning()
        {
            var sessionId = Process.GetCurrentProcess().SessionId;
            if (!Process.GetProcessesByName("explorer").Any(p => p.SessionId == sessionId))
            {
                log.Debug("Start explorer");
                Process.Start("explorer.exe");
            }
        }
    }
}
