/*
 * Points the Windows shell icons of a fixed set of user-profile folders (Favorites, Links,
 * Desktop, Documents, Music, Pictures, Videos) at a shared-folder icon by writing CLSID
 * DefaultIcon keys under the per-user Software\Classes path, and removes those keys again. The
 * constructor maps each folder's local path to its registry key paths. SetIcon and UnsetCustomIcon
 * look up a sync path's original local path in that map and do nothing for unmatched folders. For
 * a matched folder they then ask the shell to refresh its overlay and send an UPDATEDIR change
 * notification.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dordalor.Client.Cache;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Shell
{
	using Integration = Dordalor.Client.Integration.Integration;

	public class SpecialLocalFolderIconSetter : IFolderIconSetter
	{
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof (SpecialLocalFolderIconSetter));
		private const string QUICK_ACCESS_FOLDER_CLSID = "{679f85cb-0220-4080-b29b-5540cc05aab6}";
		private const string REG_POST_FIX = "DefaultIcon";
		private const string REG_PRE_FIX = @"Software\Classes\CLSID";

		private readonly ServiceLocator serviceLocator;
		private readonly IRegistryManager registryManager;
		/// <summary>
		/// Keys are exact local paths compared with the default case-sensitive string comparer, so
		/// a path that differs in casing or has a trailing separator is not treated as special.
		/// </summary>
		private readonly Dictionary<string, IEnumerable<string>> specialFolders;

		public IEnumerable<string> SpecialFolderNames { get { return specialFolders.Keys; } }

		public SpecialLocalFolderIconSetter(ServiceLocator serviceLocator, IRegistryManager registryManager)
		{
			this.serviceLocator = serviceLocator;
			this.registryManager = registryManager;

			var userProfilePath = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);

			var folders = new Dictionary<string, IEnumerable<string>>();
			// Each value lists full key paths of the form
			// Software\Classes\CLSID\{clsid}\DefaultIcon. Dictionary.Add throws ArgumentException
			// if two folders resolve to the same path.
			folders.Add(Path.Combine(userProfilePath, "Favorites"),
							new [] { Path.Combine(REG_PRE_FIX, GlobalStrings.CLSID_Favorites, REG_POST_FIX) });

			// Links gets two keys: the Quick Access CLSID and the Links CLSID, so both shell
			// entries show the icon.
			folders.Add(Path.Combine(userProfilePath, "Links"),
							new [] { Path.Combine(REG_PRE_FIX, QUICK_ACCESS_FOLDER_CLSID, REG_POST_FIX),
								Path.Combine(REG_PRE_FIX, GlobalStrings.CLSID_Links, REG_POST_FIX) });
			
			folders.Add(Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
							new []{ Path.Combine(REG_PRE_FIX, GlobalStrings.CLSID_Desktop, REG_POST_FIX) });

			folders.Add(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
							new [] { Path.Combine(REG_PRE_FIX, GlobalStrings.CLSID_MyDocuments, REG_POST_FIX),
									Path.Combine(REG_PRE_FIX, GlobalStrings.CLSID_Documents, REG_POST_FIX) });

			folders.Add(Environment.GetFolderPath(Environment.SpecialFolder.MyMusic),
							new [] { Path.Combine(REG_PRE_FIX, GlobalStrings.CLSID_MyMusic, REG_POST_FIX),
									Path.Combine(REG_PRE_FIX, GlobalStrings.CLSID_Music, REG_POST_FIX) });

			folders.Add(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures),
							new [] { Path.Combine(REG_PRE_FIX, GlobalStrings.CLSID_MyPictures, REG_POST_FIX),
									Path.Combine(REG_PRE_FIX, GlobalStrings.CLSID_Pictures, REG_POST_FIX) });

			folders.Add(Environment.GetFolderPath(Environment.SpecialFolder.MyVideos),
							new [] { Path.Combine(REG_PRE_FIX, GlobalStrings.CLSID_MyVideos, REG_POST_FIX),
									Path.Combine(REG_PRE_FIX, GlobalStrings.CLSID_Videos, REG_POST_FIX) });

			specialFolders = folders;
		}

		/// <summary>
		/// Uses ClsidRegistryManager as the default registry access.
		/// </summary>
		public SpecialLocalFolderIconSetter(ServiceLocator serviceLocator) : this(serviceLocator, new ClsidRegistryManager())
		{
			
		}

		public void SetIcon(SyncPoint syncPoint, SyncPath folderSyncPath)
		{
			var folderPath = folderSyncPath.CalculateOriginalPath();

			IEnumerable<string> registryNames;

			if(specialFolders.TryGetValue(folderPath, out registryNames))
			{
				var desiredIcon = serviceLocator.Platform.SharedFolderIconPath;

				foreach(string registryName in registryNames)
				{
					// Reads the key's default (unnamed) value. A missing or non-string value gives
					// null, which never equals the desired path, so the value is written in that
					// case too.
					var currentIcon = registryManager.ReadValue(registryName, string.Empty) as string;

					if(currentIcon != desiredIcon)
					{
						log.Debug(string.Format(GlobalStrings.Setting_registry_key_for_special_folder, folderSyncPath));
						// Writing only on a mismatch skips registry writes that would not change
						// anything.
						registryManager.WriteValue(registryName, string.Empty, desiredIcon);
					}
				}

				// The refresh runs for every matched folder, even when no registry value changed.
				Integration.UpdateShellFolderOverlay(folderPath);
				UpdateQuickAccessFolderOverlay(folderPath);
			}
		}

		public void UnsetCustomIcon(SyncPoint syncPoint, SyncPath folderSyncPath)
		{
			var folderPath = folderSyncPath.CalculateOriginalPath();

			IEnumerable<string> registryNames;

			if(specialFolders.TryGetValue(folderPath, out registryNames))
			{
				foreach(string registryName in registryNames)
				{
					// The whole DefaultIcon key is deleted only when its default value is a
					// string. Keys without one are left alone.
					if(registryManager.ReadValue(registryName, string.Empty) is string)
					{
						log.Debug(string.Format(GlobalStrings.Deleting_registry_key_for_special_folder, folderSyncPath));
						registryManager.DeleteKey(registryName);
					}
				}

				Integration.UpdateShellFolderOverlay(folderPath);
				UpdateQuickAccessFolderOverlay(folderPath);
			}
		}
		private void UpdateQuickAccessFolderOverlay(string folderPath)
		{
			Integration.SHChangeNotify(Integration.ChangeNotifyEventID.UPDATEDIR, Integration.ChangeNotifyFlags.PATHW, GlobalStrings.SpecialLocalFolderIcon_UpdateQuickAccessFolderOverlay_, folderPath);
		}
	}
}
