/*
 * Checks whether the client's shell icon overlay sits beyond the overlay slots counted as usable,
 * and once the client has started, publishes a request to show the shell-icon notice.
 * IsShellIconsFixRequired reads the overlay identifier keys from the local machine registry and
 * passes their names to TryGetLastDordalorIconPlace. It then compares the returned 1-based place
 * with MAX_ICON_OVERLAYS. Any failure becomes an Error result with a message rather than an
 * exception.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using Retlang.Core;
using Retlang.Fibers;
using Dordalor.Client.Events;
using Dordalor.Client.Startup;

namespace Dordalor.Client.Shell
{
    public class ShellIconOverlay : IShellIconOverlay, IInitializable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ShellIconOverlay));
        /// <summary>
        /// Highest 1-based place treated as fine: a place of 15 yields False, 16 yields True.
        /// </summary>
        private const int MAX_ICON_OVERLAYS = 15;
        public const string DEFAULT_DORDALOR_ICON_OVERLAY_NAME = @"Dordalor Icon Overlay";
        public const string PARENT_REGISTRY_KEY_NAME = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\ShellIconOverlayIdentifiers";
        private IFiber fiber;
        private ServiceLocator serviceLocator;

        public virtual void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            fiber = serviceLocator.Threading.CreateNewFiber(this); // might be overkill at this early startup phase
            // SubscribeOnce means the notification is published at most once per Initialize, on
            // the first ClientStarted message.
            serviceLocator.Events.ClientStarted.SubscribeOnce(fiber, _ =>
            {
                this.ShowNotification();
            });
        }

        private void ShowNotification()
        {
            serviceLocator.Events.DisplayShellIconsUpdate.Publish(null);
        }

        public ShellIconFixRequiredResult IsShellIconsFixRequired(out string error)
        {
            try
            {
                // The registry view is picked to match the OS bitness, so on a 64-bit system a
                // 32-bit process still reads the 64-bit key.
                using (var currentUserKey = Environment.Is64BitOperatingSystem
                    ? Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64)
                    : Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32))
                {
                    using (var subkey = currentUserKey.OpenSubKey(PARENT_REGISTRY_KEY_NAME))
                    {
                        if (subkey == null)
                        {
                            error = "Cannot open a required registry key to determine icon overlays availability.";
                            return ShellIconFixRequiredResult.Error;
                        }
                        // Names are used in the order GetSubKeyNames returns them; nothing is
                        // sorted here.
                        var subkeyNames = subkey.GetSubKeyNames();
                        int? iconPlace;
                        if (!TryGetLastDordalorIconPlace(subkeyNames, out iconPlace))
                        {
                            error = "Cannot determine free icon overlays places and Dordalor icon presence.";
                            return ShellIconFixRequiredResult.Error;
                        }

                        // iconPlace is non-null here, because the lookup above returned true.
                        if (iconPlace > MAX_ICON_OVERLAYS)
                        {
                            error = null;
                            return ShellIconFixRequiredResult.True;
                        }
                        {
                            error = null;
                            return ShellIconFixRequiredResult.False;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                log.Error(ex);
                error = "Unexpected error, while checking icon overlays";
                return ShellIconFixRequiredResult.Error;
            }
        }


        /// <summary>
        /// Returns the 1-based position of the last key whose name contains the overlay name. For
        /// keys [A, "Dordalor Icon Overlay", B, " Dordalor Icon Overlay2"] the result is 4; it
        /// returns false if no key matches.
        /// </summary>
        public bool TryGetLastDordalorIconPlace(IReadOnlyList<string> keyNames, out int? placeIndex)
        {
            if (keyNames == null)
            {
                throw new ArgumentNullException(nameof(keyNames));
            }

            int? dordalorPlaceIndex = null;

            // An empty list leaves the index null, so the method returns false.
            for (int i = 0; i < keyNames.Count; i++)
            {
                // Contains is an ordinal, case-sensitive match, and a null name in the list would
                // throw.
                if (keyNames[i].Contains(DEFAULT_DORDALOR_ICON_OVERLAY_NAME))
                {
                    dordalorPlaceIndex = i;
                }
            }

            if (dordalorPlaceIndex == null)
            {
                placeIndex = null;
                return false;
            }

            placeIndex = dordalorPlaceIndex + 1;
            return true;
        }
    }
}
