/*
 * Shows the nested sync points to be migrated, sorted by name, and lets the user export the
 * nesting data as a CSV file.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using Dordalor.Client.UI.WPF.Helpers;
using Dordalor.Client.UI.WPF.Resources;
using System.Windows;

namespace Dordalor.Client.UI.WPF.ViewModel
{
	public class MigrateNestedSyncPointsVM : IMigrateNestedSyncPointsVM
	{
		private readonly MigrateNestedSyncPoints migrateNestedSyncPoints;
		private readonly IEnumerable<Model.NestedSyncPointInfoModel> nestedSyncPoints;

		public MigrateNestedSyncPointsVM(MigrateNestedSyncPoints migrateNestedSyncPoints)
		{
			this.migrateNestedSyncPoints = migrateNestedSyncPoints;
			this.nestedSyncPoints = this.migrateNestedSyncPoints.NestedSyncPoints.Select(nsp => new Model.NestedSyncPointInfoModel(nsp)).OrderBy(i => i.Name).ToArray();
		}

		public IEnumerable<Model.NestedSyncPointInfoModel> NestedSyncPoints
		{
			get { return this.nestedSyncPoints; }
		}

		/// <summary>
		/// Returns true only when the user picked a file and the CSV was written. Cancelling the
		/// dialog or a write failure returns false, the latter after an error box naming the file
		/// and giving the exception message.
		/// </summary>
		public bool Save()
		{
			var dialog = new SaveFileDialog
			{
				FileName = Messages.MigrateNestedSyncPoints_FileName,
				DefaultExt = Messages.SaveFile_csv,
				Filter = Messages.SaveFile_csv_Filter,
			};

			// ShowDialog returns a nullable bool, so null and false both count as cancelled.
			var result = dialog.ShowDialog() == true;
			if (result)
			{
				try
				{
					File.WriteAllText(dialog.FileName, this.migrateNestedSyncPoints.NestingCSV);
				}
				catch (Exception ex)
				{
					MessageBox.Show(
						string.Format(Messages.MigrateNestedSyncPoints_Error, Path.GetFileName(dialog.FileName), ex.Message),
						Messages.WindowTitle_MigrateNestedSyncPoints,
						MessageBoxButton.OK, MessageBoxImage.Error);

					return false;
				}
			}

			return result;
		}
	}
}
