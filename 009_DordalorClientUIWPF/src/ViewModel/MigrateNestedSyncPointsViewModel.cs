/*
 * Lists the nested sync points for migration and exports their nesting data. The constructor wraps
 * each nested sync point in an info model, sorted by name. Save asks the user for a target file,
 * writes the prepared CSV text there and reports any write failure in a message window.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Dordalor.Client.UI.WPF.Resources;
using Dordalor.Client.UI.WPF.Model;
using Microsoft.Win32;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public class MigrateNestedSyncPointsViewModel : IMigrateNestedSyncPointsViewModel
    {

        public MigrateNestedSyncPointsViewModel(UILocator uILocator, MigrateNestedSyncPoints migrateNestedSyncPoints)
        {
            this.uiLocator = uILocator;
            this.migrateNestedSyncPoints = migrateNestedSyncPoints;
            // ToArray builds the sorted list once, so the view does not re-run the query each time
            // it enumerates the property.
            NestedSyncPoints = (from nsp in migrateNestedSyncPoints.NestedSyncPoints
                                select new NestedSyncPointInfoModel(nsp)).OrderBy(i => i.Name).ToArray();
        }

        public IEnumerable<NestedSyncPointInfoModel> NestedSyncPoints { get; private set; }

        private readonly UILocator uiLocator;
        private readonly MigrateNestedSyncPoints migrateNestedSyncPoints;

        public bool Save()
        {
            SaveFileDialog dlg = new SaveFileDialog
            {
                FileName = Messages.MigrateNestedSyncPoints_FileName,
                DefaultExt = Messages.SaveFile_csv,
                Filter = Messages.SaveFile_csv_Filter
            };

            bool? result = dlg.ShowDialog();
            // ShowDialog returns a nullable bool. Only an explicit true means the user confirmed a
            // file name, so cancel and null both end in returning false.
            if (result == true)
            {
                // Save document
                try
                {
                    // WriteAllText creates the file or replaces the contents of an existing one.
                    File.WriteAllText(dlg.FileName, migrateNestedSyncPoints.NestingCSV);
                }
                catch (Exception ex)
                {
                    // The message shows only the file name, not the full path, along with the
                    // exception text.
                    uiLocator.ShowDialogMessageWindow(new MessageWindowOptions(string.Format(Messages.MigrateNestedSyncPoints_Error, Path.GetFileName(dlg.FileName), ex.Message), TitleMessages.WindowTitle_MigrateNestedSyncPoints));
                    return false;
                }
            }
            return result == true;
        }

        public void Navigate(string uri)
        {
            uiLocator.LaunchUrl(uri);
        }
    }
}
