using System;
using System.Globalization;
using Microsoft.Win32;
using log4net;
using Dordalor.Client.Service.Core;
using Dordalor.Client.Service.Core.Util;
using Dordalor.Client.Windows.Interop;

namespace Dordalor.Client.Windows.Shell
{

	/// <summary>
	/// Represents a single storage provider for the Dordalor client (like an entry appearing under "Desktop\My Computer") in Windows Explorer.
	/// Handles registration and unregistration. 
	/// </summary>
	public abstract class WindowsStorageProvider : IWindowsStorageProvider
	{
		private static readonly ILog log = LogManager.GetLogger(typeof (WindowsStorageProvider));

        #region Registry Related
        private const string HKCU_CLSID = @"Software\Classes\CLSID";

        private const string HKCU_EXPLORER_NAMESPACE = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Desktop\NameSpace";

        private const string HKCU_EXPLORER_DESKTOP = @"Software\Microsoft\Windows\CurrentVersion\Explorer\HideDesktopIcons\NewStartPanel";     
        #endregion
		
		#region IWindowsStorageProvider

		/// <summary>
		/// Friendly name
		/// </summary>
		public abstract string ID { get; }

		/// <summary>
		/// A unique GUID (also known as Class ID or CLSID).
		/// </summary>
	    public abstract Guid CLSID { get; }

		#endregion
		/// <summary>
		/// Dordalor root location.
		/// </summary>
		public string SyncRootPath { get; private set; }

	    /// <summary>
		/// The library in which the resource (icon) is located, such as "%SystemRoot%\System32\Shell32.dll"/"
		/// </summary>
		protected abstract string ResourcesLibraryPath { get; }

		protected WindowsStorageProvider()
		{
		}

		/// <summary>
		/// Add the necessary entries to the Windows Registry to make this storage provider (Dordalor) appear in Windows Explorer (under Desktop\My Computer). 
		/// </summary>
		/// <param name="syncRootPath">The path to the Dordalor root folder (%UserProfile%\Dordalor by default).</param>
		/// <param name="iconIndex">Index of the Dordalor icon (within the library)</param>
		public virtual void Register(string syncRootPath, int iconIndex)
		{
			if (syncRootPath == null) throw new ArgumentNullException("syncRootPath");

			// Stored with a trailing separator so TargetFolderPath always ends in one; a null path
			// is rejected above, before anything is written.
			this.SyncRootPath = PathUtil.AppendSeparator(syncRootPath);

			log.Info(string.Format(CultureInfo.InvariantCulture, "Registering Windows storage provider {0} at \"{1}\"", this, this.SyncRootPath));
			// "B" format gives the braced form, e.g. {xxxxxxxx-...}, which is how the registry
			// subkey and value names below are spelled; Unregister must use the same format to
			// find them.
			var clsidStr = this.CLSID.ToString("B");

			// Any failure is logged and swallowed, so a partial registration can remain; callers
			// get no exception back.
			try
			{
				using (var hkcu = OpenRootKey())
				{
					using (var hkRoot = hkcu.OpenSubKeyForWriteOrFail(HKCU_CLSID))
					{
						// Creating an existing subkey opens it, so calling Register again
						// overwrites values rather than failing.
						using (var hkItem = hkRoot.CreateSubKeyOrFail(clsidStr))
						{
							// HKEY_CURRENT_USER\Software\Classes\CLSID\{<CLSID>}
							hkItem.SetValue(null, this.ID, RegistryValueKind.String);
							using (var defaultIcon = hkItem.CreateSubKeyOrFail("DefaultIcon"))
							{
							    var location = new ShellResourceLocation(ResourcesLibraryPath, iconIndex);
                                // ExpandString lets environment variables in the library path
                                // resolve when Explorer reads the icon.
                                defaultIcon.SetValue(null, location.ResourceReference, RegistryValueKind.ExpandString);
							}

							// By default this appear under "Computer".
							hkItem.SetValue("System.IsPinnedToNameSpaceTree", 1, RegistryValueKind.DWord);
							// Relative position among the pinned namespace entries; a lower number
							// sorts earlier.
							hkItem.SetValue("SortOrderIndex", 66, RegistryValueKind.DWord);

							using (var inprocServer32 = hkItem.CreateSubKeyOrFail("InProcServer32"))
							{
								// The entry is served by the shell's own folder implementation, so
								// no COM server of this app needs to be loaded.
								inprocServer32.SetValue(null, @"%SystemRoot%\System32\Shell32.dll", RegistryValueKind.ExpandString);
							}

							using (var instance = hkItem.CreateSubKeyOrFail("Instance"))
							{
								// Folder
								instance.SetValue("CLSID", "{0E5AAE11-A475-4c5b-AB00-C66DE400274E}", RegistryValueKind.String);

								using (var initPropertyBag = instance.CreateSubKeyOrFail("InitPropertyBag"))
								{

									// FILE_ATTRIBUTE_READONLY | FILE_ATTRIBUTE_DIRECTORY
									initPropertyBag.SetValue("Attributes", 0x00000011, RegistryValueKind.DWord);
									// ExpandString keeps any %variables% in the sync path
									// unexpanded until Explorer reads them.
									initPropertyBag.SetValue("TargetFolderPath", this.SyncRootPath, RegistryValueKind.ExpandString); 
								}
							}

							using (var shellFolder = hkItem.CreateSubKeyOrFail("ShellFolder"))
							{
								// FOLDERFLAGS.FWF_NOENUMREFRESH | FOLDERFLAGS.pFWF_NOSTRUCTUREREFRESH | FOLDERFLAGS.FWF_HIDEFILENAMES
								shellFolder.SetValue("FolderValueFlags", 0x00000028, RegistryValueKind.DWord);

								// SFGAO.SFGAO_READONLY | SFGAO.SFGAO_FOLDER | SFGAO.SFGAO_FILESYSTEM | SFGAO.SFGAO_STREAM | SFGAO.SFGAO_STORAGE | SFGAO.SFGAO_CANMONIKER | SFGAO.SFGAO_HASSUBFOLDER | SFGAO.SFGAO_HASPROPSHEET | SFGAO.SFGAO_CANRENAME | SFGAO.SFGAO_CANLINK | SFGAO.SFGAO_CANDELETE
								shellFolder.SetValue("Attributes", unchecked((int)0xF080004D), RegistryValueKind.DWord);
							}
						}
					}

					// The CLSID key must exist before the namespace entry points to it, which is
					// why this step comes second.
					using (var hkExplorerNamespace = hkcu.OpenSubKeyForWriteOrFail(HKCU_EXPLORER_NAMESPACE))
					{
						// HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Explorer\Desktop\NameSpace\{<CLSID>}
						using (var desktop = hkExplorerNamespace.CreateSubKeyOrFail(clsidStr))
						{
							desktop.SetValue(null, this.ID, RegistryValueKind.String);
						}
					}

					// A value of 1 hides the entry's icon on the desktop itself while it stays in
					// the navigation tree.
					using (var hkExplorerDesktop = hkcu.OpenSubKeyForWriteOrFail(HKCU_EXPLORER_DESKTOP))
					{
						// HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Explorer\HideDesktopIcons\NewStartPanel
						hkExplorerDesktop.SetValue(clsidStr, 1, RegistryValueKind.DWord);
					}   
				}
			}
            catch (Exception ex)
            {
				log.Error(string.Format(CultureInfo.InvariantCulture, "Error occured while registering Windows storage provider {0}", this), ex);
            }
		}

		/// <summary>
		/// Remove items from the registry so this storage provider (Dordalor) no longer appears in Windows Explorer (under Desktop\My Computer).
		/// </summary>
	    public void Unregister()
	    {
			log.Info(string.Format(CultureInfo.InvariantCulture, "Unregistering Windows storage provider {0}", this));
			var clsidStr = this.CLSID.ToString("B");

            // Failures are logged and swallowed; an earlier step failing skips the later removals.
            try
            {
                using (var hkcu = OpenRootKey())
                {
                    using (var hkRoot = hkcu.OpenSubKeyForWriteOrFail(HKCU_CLSID))
                    {
                        // throwOnMissingSubKey is false, so unregistering something never
                        // registered, or already removed, is not an error.
                        hkRoot.DeleteSubKeyTree(clsidStr, false);
                    }

                    using (var hkExplorerNamespace = hkcu.OpenSubKeyForWriteOrFail(HKCU_EXPLORER_NAMESPACE))
                    {
                        hkExplorerNamespace.DeleteSubKeyTree(clsidStr, false);
                    }

                    using (var hkExplorerDesktop = hkcu.OpenSubKeyForWriteOrFail(HKCU_EXPLORER_DESKTOP))
                    {
                        // DeleteValue with false ignores a missing value, keeping Unregister
                        // repeatable.
                        hkExplorerDesktop.DeleteValue(clsidStr, false);
                    }
                }
            }
            catch (Exception ex)
            {
				log.Error(string.Format(CultureInfo.InvariantCulture, "Error occured while unregistering Windows storage provider {0}", this), ex);
            }
	    }

	    public override string ToString()
		{
			// Used in log messages, e.g. "Dordalor (CLSID: {...})".
			return this.ID + " (CLSID: " + this.CLSID.ToString("B") + ")";
		}

		/// <summary>
		/// Open the registry root location. In x64 we need to enforce 64bit (using RegistryView.Registry64) or we'll get the wrong results.
		/// </summary>
		/// <returns></returns>
		private static RegistryKey OpenRootKey()
        {
            // Forces the 64-bit view so a 32-bit process does not write to the redirected
            // WOW6432Node hive that 64-bit Explorer never reads.
            return RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64);
	    }
    }
}
