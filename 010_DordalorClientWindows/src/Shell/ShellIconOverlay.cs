/*
 * Checks once, after the client starts, whether Windows is likely to hide Dordalor's shell overlay
 * icons, and if so publishes DisplayShellIconsUpdate. Initialize subscribes the check to
 * ClientStarted on its own fiber. The check reads the ShellIconOverlayIdentifiers subkeys under
 * HKLM and compares the place of the last Dordalor entry in that order with the limit of 11
 * overlays.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using Retlang.Fibers;
using System.Linq;

namespace Dordalor.Client.Windows.Shell
{
    public class ShellIconOverlay : IShellIconOverlay, Startup.IInitializable
    {
        private const int MAX_ICON_OVERLAYS = 11;
        private const int KEY_NAME_MAX_LENGTH = 63;
        public const string DEFAULT_DORDALOR_ICON_OVERLAY_NAME = "Dordalor Icon Overlay";
        private const string MAX_SYNC_SHELL_OVERLAY_KEY_NAME = "Dordalor Icon Overlay (Not Latest Version)";
        public const string  PARENT_REGISTRY_KEY_NAME = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\ShellIconOverlayIdentifiers";
        /// <summary>
        /// The room left for leading spaces in a 63-character key name after the 42-character long
        /// Dordalor name, which gives 21.
        /// </summary>
        public static readonly int MAX_LEADING_SPACES_IN_KEY_NAME = KEY_NAME_MAX_LENGTH - MAX_SYNC_SHELL_OVERLAY_KEY_NAME.Length;
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ShellIconOverlay));
        private IFiber fiber;
        private ServiceLocator serviceLocator;

        public virtual void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            fiber = serviceLocator.Threading.CreateNewFiber(this);
            // SubscribeOnce runs the check a single time on this fiber. Initialize must run first,
            // because the handler uses serviceLocator.
            serviceLocator.Events.ClientStarted.SubscribeOnce(fiber, _ => CheckRegistryAndShowNotification());
        }

        private void CheckRegistryAndShowNotification()
        {
            if (IsShellIconsFixNeeded())
            {
                log.Warn("Shell Icons are not shown. Dordalor needs permission to update the sync shell icons.");
                ShowNotification();
            }
        }

        private void ShowNotification()
        {
            serviceLocator.Events.DisplayShellIconsUpdate.Publish(null);
        }

        public bool IsShellIconsFixNeeded()
        {
            try
            {
                // The registry view follows the OS bitness, so a 32-bit process on 64-bit Windows
                // still reads the 64-bit view.
                using (RegistryKey localMachine = Environment.Is64BitOperatingSystem
                    ? RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64)
                    : RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                {
                    using (RegistryKey shellIconOverlays = localMachine.OpenSubKey(PARENT_REGISTRY_KEY_NAME))
                    {
                        if (shellIconOverlays == null)
                        {
                            return false;
                        }
                        var subKeyNames = shellIconOverlays.GetSubKeyNames();                        
                        // For example, if the last Dordalor name is the 12th subkey, place 12
                        // exceeds 11. A fix is then needed when the first subkey has fewer than 21
                        // leading spaces, for example 5. Index 0 exists here because place 12
                        // implies at least 12 names.
                        if (GetLastDordalorIconPlace(subKeyNames) > MAX_ICON_OVERLAYS)
                        {
                            return subKeyNames[0].TakeWhile(char.IsWhiteSpace).Count() < MAX_LEADING_SPACES_IN_KEY_NAME;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure is logged and treated as no fix needed.
                log.Error(e);
            }

            return false;
        }

        public int GetLastDordalorIconPlace(IReadOnlyList<string> keyNames)
        {
            if (keyNames == null)
            {
                throw new ArgumentNullException(nameof(keyNames));
            }
            int result = 0;
            for (int i = 0; i < keyNames.Count; i++)
            {
                // Contains is a case-sensitive ordinal substring test, so names padded with spaces
                // or suffixes also match. The last matching index wins.
                if (keyNames[i].Contains(DEFAULT_DORDALOR_ICON_OVERLAY_NAME))
                {
                    result = i;
                }
            }
            // Returns the 1-based place of the last match, or 1 when nothing matches.
            return result + 1;
        }
    }
}
