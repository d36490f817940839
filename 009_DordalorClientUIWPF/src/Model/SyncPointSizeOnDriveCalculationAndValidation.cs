/*
 * Works out, per drive root, how much space the sync points chosen for mapping need, and drives a
 * size panel and an over-space warning from that. RootDrivesListWithSpaceRequirements groups
 * mapped sync points by path root and sums their known sizes. SyncPointSizeValidations shows or
 * hides the border, binds the list and records in the static ShowAlert whether any drive is
 * exceeded. SyncAfterSizeExceededAlert reads that flag later, so its answer reflects only the most
 * recent validation run.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Dordalor.Client.UI.WPF.Resources;
using SysIO = System.IO;

namespace Dordalor.Client.UI.WPF.Model
{
	public static class SyncPointSizeOnDriveCalculationAndValidation
	{
		/// <summary>
		/// Shared by all callers and false until a validation finds an exceeded drive; while it is
		/// false, SyncAfterSizeExceededAlert lets syncing proceed without asking.
		/// </summary>
		private static bool ShowAlert;

		/// <summary>
		/// Example: mapped points C:\A (100), C:\B (50) and C:\C (no size) give one C:\ entry with
		/// 150 required and OneOrMore unknown. A D:\ point with no size on its own gives 0
		/// required, is marked All and is dropped from the result.
		/// </summary>
		public static ObservableCollection<SyncPointsSizeOnDriveModel> RootDrivesListWithSpaceRequirements(
			ObservableCollection<SyncPointToMapModel> SyncPointsCollection)
		{
			var allRoots = new ObservableCollection<SyncPointsSizeOnDriveModel>();
			var alreadyRegisteredRoots = new Dictionary<string, bool>();
			foreach (var sp in SyncPointsCollection)
			{
				if (!sp.WillMap)
				{
					continue;
				}

				var root = SysIO.Path.GetPathRoot(sp.Location);
				if (!alreadyRegisteredRoots.ContainsKey(root))
				{
					alreadyRegisteredRoots.Add(root, true);
					allRoots.Add(new SyncPointsSizeOnDriveModel(root));
				}

				if (allRoots.Count <= 0)
				{
					continue;
				}

				foreach (var spdl in allRoots)
				{
					if (spdl.DriveRoot != root)
					{
						continue;
					}
					if (sp.OriginalSyncPoint.SyncpointSize.HasValue)
					{
						spdl.SpaceRequired += sp.OriginalSyncPoint.SyncpointSize.Value;
					}
					else
					{
						spdl.StateOfUnknowSizedSyncPoints = UnknownSizedSyncPoints.OneOrMore;
					}
				}
			}

			foreach (var spdl in allRoots)
			{
				// A root whose sum is still 0 but has an unsized mapped point is treated as having
				// no known size, and the filter below removes it.
				if (spdl.SpaceRequired == 0 && SyncPointsCollection.Any(sp => sp.WillMap && !sp.OriginalSyncPoint.SyncpointSize.HasValue && spdl.DriveRoot == SysIO.Path.GetPathRoot(sp.Location)))
				{
					spdl.StateOfUnknowSizedSyncPoints = UnknownSizedSyncPoints.All;
				}
			}

			allRoots =
				new ObservableCollection<SyncPointsSizeOnDriveModel>(allRoots.Where(spdl => spdl.StateOfUnknowSizedSyncPoints != UnknownSizedSyncPoints.All).ToList());
			
			return allRoots;
		}

		public static void SyncPointSizeValidations(ObservableCollection<SyncPointToMapModel> syncPointsToMap, Border syncPointSizeBorder,
			ListView listView)
		{
			var SyncPointDiskSizeCalList = RootDrivesListWithSpaceRequirements(syncPointsToMap);

			if (SyncPointDiskSizeCalList.Count == 0 || SyncPointDiskSizeCalList.All(spdl => spdl.StateOfUnknowSizedSyncPoints == UnknownSizedSyncPoints.All) || SyncPointDiskSizeCalList.All(spdl => spdl.SpaceRequired == 0))
			{
				syncPointSizeBorder.Visibility = Visibility.Collapsed;
				ShowAlert = false;
			}
			else
			{
				syncPointSizeBorder.Visibility = Visibility.Visible;
				if (SyncPointDiskSizeCalList.Any(sp => sp.IsSpaceExceeded))
				{
					ShowAlert = true;
					SyncPointDiskSizeCalList = new ObservableCollection<SyncPointsSizeOnDriveModel>(SyncPointDiskSizeCalList.OrderByDescending(sp => sp.SpaceExceeded));
				}
				else
				{
					ShowAlert = false;
				}
			}
			listView.ItemsSource = SyncPointDiskSizeCalList;
		}

		public static bool SyncAfterSizeExceededAlert()
		{
			if (ShowAlert)
			{
				var result = MessageBox.Show(
					   Messages.DiskSpace_Exceeded_Alert,
					   Messages.DiskSpace_Exceeded_Alert_Caption,
					   MessageBoxButton.OKCancel,
					   MessageBoxImage.Warning,
					   MessageBoxResult.Cancel,
					   MessageBoxOptions.DefaultDesktopOnly);

				if (result == MessageBoxResult.OK)
					return true;

				return false;
			}

			return true;
		}
	}


}
