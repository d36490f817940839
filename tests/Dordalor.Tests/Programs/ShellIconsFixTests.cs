using System;
using System.Collections.Generic;
using System.Linq;
using Dordalor.Client;
using Dordalor.Client.Shell;
using Dordalor.Client.ShellIconsFix;
using Microsoft.Win32;
using Xunit;

namespace Dordalor.Tests.Programs
{
    /// <summary>
    /// 008's fix on overlay keys written into Mono's registry, which stands in for Windows'. Mono keeps
    /// key names in lower case, so 002's ShellIconOverlay, which looks for "Dordalor Icon Overlay" with
    /// a case-sensitive Contains, finds no key there and reports an error (on Windows the names keep
    /// the case the installer wrote). The fixer is therefore told that a fix is needed, as that check
    /// says on Windows when the product's key falls past slot 15. Explorer does not run here, so the
    /// fixer's restart of it fails after the keys have moved; the test checks the keys' new order.
    /// </summary>
    [Collection("Registry")]
    public class ShellIconsFixTests
    {
        private sealed class FixRequired : IShellIconOverlay
        {
            public ShellIconFixRequiredResult IsShellIconsFixRequired(out string error)
            {
                error = null;
                return ShellIconFixRequiredResult.True;
            }

            public bool TryGetLastDordalorIconPlace(IReadOnlyList<string> keyNames, out int? placeIndex)
            {
                throw new NotSupportedException();
            }

            public void Initialize(ServiceLocator serviceLocator)
            {
            }
        }

        [Fact]
        public void TheFixPutsTheProductsOverlayKeysFirst()
        {
            var tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            string[] written = { "  AAA Other " + tag, "Dordalor Icon Overlay1 " + tag, " 0 Other " + tag, "Dordalor Icon Overlay2 " + tag };

            // Mono's machine registry is shared by every test run on this machine: the Registry
            // collection's lock (MachineRegistryLock) lets one run at a time in.
            using (var parent = OverlayKeys())
            {
                foreach (var name in written)
                {
                    using (var key = parent.CreateSubKey(name))
                    {
                        key.SetValue(null, "{" + name.Trim() + "}");
                    }
                }
            }

            // Mono shares one handle per key within a process: the fixer's closing of it
            // closes ours, so the key is opened anew after the fix.
            try
            {
                new ShellIconsFixer(new FixRequired()).FixShellIcons();

                using (var parent = OverlayKeys())
                {
                    var ordered = parent.GetSubKeyNames().Where(n => n.EndsWith(tag)).OrderBy(n => n, StringComparer.Ordinal).ToArray();
                    Assert.Equal(
                        new[] { " dordalor icon overlay1 " + tag, " dordalor icon overlay2 " + tag, "0 other " + tag, "aaa other " + tag },
                        ordered);
                    using (var moved = parent.OpenSubKey(ordered[0]))
                    {
                        Assert.Equal("{Dordalor Icon Overlay1 " + tag + "}", moved.GetValue(null));
                    }
                }
            }
            finally
            {
                using (var parent = OverlayKeys())
                {
                    foreach (var name in parent.GetSubKeyNames().Where(n => n.EndsWith(tag)))
                    {
                        parent.DeleteSubKeyTree(name);
                    }
                }
            }
        }

        private static RegistryKey OverlayKeys()
        {
            using (var view = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            {
                return view.CreateSubKey(ShellIconOverlay.PARENT_REGISTRY_KEY_NAME);
            }
        }
    }
}
