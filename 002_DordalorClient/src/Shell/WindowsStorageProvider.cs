/*
 * Registers and removes a per-user Explorer entry that points at a sync root folder, with
 * subclasses supplying the ID, CLSID and icon library path. Register first creates a CLSID key
 * under the user's classes with its icon, instance, target and shell-folder values, then adds a
 * subkey of the same name under the desktop namespace and a value under the hidden-desktop-icons
 * key. Unregister deletes those same three entries. Both methods log and swallow every exception,
 * so a failure partway leaves whatever was already written in place.
 */
using System;

namespace Dordalor.Client.Shell
{
    using System.Runtime.InteropServices;
    using log4net;
    using Microsoft.Win32;
    using Dordalor.Client.Shell.Properties;

    /// <summary>
    /// Provides an interface for managing shell entensions. This allows API consumers to ensure that shell extensions
    /// are loaded when needed and also ensures that platform shell versions that do not support this features gracefully
    /// degrade (no exceptions are thrown).
    /// </summary>
    public abstract class WindowsStorageProvider : IWindowsStorageProvider
    {        
        /// <summary>
        /// All three paths are opened relative to HKEY_CURRENT_USER; Register writes an entry named
        /// by the CLSID under each, and Unregister deletes the entry with that same name from each.
        /// </summary>
        private const string HKCU_CLSID = @"Software\Classes\CLSID";
        private const string HKCU_EXPLORER_NAMESPACE = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Desktop\NameSpace";
        private const string HKCU_EXPLORER_DESKTOP = @"Software\Microsoft\Windows\CurrentVersion\Explorer\HideDesktopIcons\NewStartPanel";

        private static readonly ILog log = LogManager.GetLogger(typeof(WindowsStorageProvider));

        /// <summary>
        /// Returns an identifier string which uniquely identifies the type of shell extension supported by this
        /// instance.
        /// </summary> 
        public abstract string ID { get; }

        /// <summary>
        /// Returns the provider GUID.
        /// </summary>
        public abstract Guid CLSID { get; }
        
        /// <summary>
        /// Returns the module path where extension action resources are stored (i.e. Icon).
        /// </summary>
        protected abstract string ResourcesLibraryPath { get; }

        /// <summary>
        /// Returns the real path to the sync point root folder.
        /// </summary>
        public string SyncRootPath { get; private set; }

        /// <summary>
        /// Registers the shell extension provider into the system.
        /// </summary>
        public virtual void Register(string syncRootPath, int iconIndex)
        {
            if (syncRootPath == null) throw new ArgumentNullException("syncRootPath");

            // The returned value is stored, logged, and later written as TargetFolderPath, so all
            // three see the same string.
            this.SyncRootPath = syncRootPath.AppendSeparator();

            log.Info(string.Format(Resources.s_RegisterShellProvider, this, this.SyncRootPath));
            
            // The "B" format gives the braced, hyphenated GUID string; it is used as a subkey name
            // under two keys and as a value name under the third, so Unregister must build it the
            // same way to find them.
            var clsid = CLSID.ToString("B");

            // Any exception from here on, including those from the OrFail helpers, reaches only
            // the logger below, so a failed call can leave, for example, a CLSID key with no
            // namespace entry.
            try
            {
                using (var clsidKey = OpenRootKey())
                {
                    using (RegistryKey hkcuClsidRoot = clsidKey.OpenSubKeyForWriteOrFail(HKCU_CLSID))
                    using (RegistryKey providerSubKey = hkcuClsidRoot.CreateSubKeyOrFail(clsid))
                    {
                        // The unnamed default value of the CLSID key holds the provider ID.
                        providerSubKey.SetValue(null, this.ID, RegistryValueKind.String);

                        using (RegistryKey iconSubKey = providerSubKey.CreateSubKeyOrFail("DefaultIcon"))
                        {
                            // A null ResourcesLibraryPath makes this constructor throw
                            // ArgumentNullException, which the catch below logs. A path
                            // "C:\lib.dll" with iconIndex 3 gives "C:\lib.dll,3", stored as
                            // ExpandString so environment variables in it are expanded on read.
                            var shellLocation = new ShellResourceLocation(this.ResourcesLibraryPath, iconIndex);

                            iconSubKey.SetValue(null, shellLocation.ResourceReference, RegistryValueKind.ExpandString);
                        }

                        providerSubKey.SetValue("System.IsPinnedToNamespaceTree", 1, RegistryValueKind.DWord);
                        providerSubKey.SetValue("SortOrderIndex", 66, RegistryValueKind.DWord);

                        using (RegistryKey instanceSubKey = providerSubKey.CreateSubKeyOrFail("Instance"))
                        {
                            instanceSubKey.SetValue("CLSID", "{0E5AAE11-A475-4c5b-AB00-C66DE400274E}", RegistryValueKind.String);
                        }

                        using (RegistryKey target = providerSubKey.CreateSubKeyOrFail("Target"))
                        {
                            target.SetValue("ResourceName", "@comctl32.dll,-30", RegistryValueKind.String);
                            using (var initPropertyBag = target.CreateSubKeyOrFail("InitPropertyBag"))
                            { 
                                initPropertyBag.SetValue("Attributes", 17, RegistryValueKind.DWord);
                                // Receives the root with its appended separator, also as
                                // ExpandString.
                                initPropertyBag.SetValue("TargetFolderPath", this.SyncRootPath, RegistryValueKind.ExpandString);
                            }
                        }

                        using (RegistryKey shellFolderSubKey = providerSubKey.CreateSubKeyOrFail("ShellFolder"))
                        {
                            shellFolderSubKey.SetValue("FolderValueFlags", 40, RegistryValueKind.DWord);
                            shellFolderSubKey.SetValue("Attributes", -260046771, RegistryValueKind.DWord);
                        }
                    }

                    // The namespace entry repeats the ID as the default value of a subkey named by
                    // the same CLSID string.
                    using (var registryKey = clsidKey.OpenSubKeyForWriteOrFail(HKCU_EXPLORER_NAMESPACE))
                    using (RegistryKey namespaceKey = registryKey.CreateSubKeyOrFail(clsid))
                    {
                        namespaceKey.SetValue(null, this.ID, RegistryValueKind.String);
                    }

                    // Here the CLSID string is a value name with DWORD 1, not a subkey, which is
                    // why Unregister uses DeleteValue for this key.
                    using (var registryKey = clsidKey.OpenSubKeyForWriteOrFail(HKCU_EXPLORER_DESKTOP))
                    {
                        registryKey.SetValue(clsid, 1, RegistryValueKind.DWord);
                    }
                }
            }
            catch (Exception e)
            {
                log.Error(string.Format(Resources.s_ErrorRegisterShellProvider, this), e);
            }
        }

        /// <summary>
        /// Unnregisters the shell extension provider from the system.
        /// </summary>
        public void Unregister()
        {
            // No check is made that Register ran first; each delete passes false, so a missing key
            // or value is not an error and repeated calls are harmless.
            log.Info(string.Format(Resources.s_UnregisterShellProvider, this));

            var clsid = CLSID.ToString("B");
            try
            {
                using (var rootKey = OpenRootKey())
                {
                    using (var hkcuClsidRoot = rootKey.OpenSubKeyForWriteOrFail(HKCU_CLSID))
                    {
                        hkcuClsidRoot.DeleteSubKeyTree(clsid, false);
                    }

                    using (var hkcuNsRoot = rootKey.OpenSubKeyForWriteOrFail(HKCU_EXPLORER_NAMESPACE))
                    {
                        hkcuNsRoot.DeleteSubKeyTree(clsid, false);
                    }

                    using (var hkcuDesktop = rootKey.OpenSubKeyForWriteOrFail(HKCU_EXPLORER_DESKTOP))
                    {
                        hkcuDesktop.DeleteValue(clsid, false);
                    }
                }
            }
            catch (Exception e)
            {
                log.Error(string.Format(Resources.s_ErrorUnregisterShellProvider, this), e);
            }
        }

        /// <summary>
        /// Returns a string representation of this instance.
        /// </summary>
        public override string ToString()
        {
            // Used in the log messages above, producing text such as "MyId ({GUID})".
            return this.ID + " (" + this.CLSID.ToString("B") + ")";
        }

        /// <summary>
        /// Every registry access goes through the 64-bit view of HKEY_CURRENT_USER; callers own the
        /// returned key and dispose it in a using block.
        /// </summary>
        private static RegistryKey OpenRootKey()
        {            
            return RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64);
        }        
    }
}
