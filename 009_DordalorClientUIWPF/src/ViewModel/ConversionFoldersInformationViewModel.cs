/*
 * Fills a dialog's folder list, each entry pairing a name with reason text, and holds the dialog's
 * title, body and cancel-button text. One constructor lists uploading sync points and then sync
 * points with open files, each tagged with its localized reason. The other lists plain directory
 * names with an empty reason. The list is observable, so entries added later would show in a bound
 * view.
 */
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.Resources;
using System.Collections.ObjectModel;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public class ConversionFoldersInformationViewModel
    {
        public ObservableCollection<DirectoryNameAndReason> SyncPointsList { get; } = new ObservableCollection<DirectoryNameAndReason>();
        public string DialogTitle { get; }
        public string DialogBody { get; }
        public string CancelButton { get; }

        /// <summary>
        /// Neither constructor sets this, so it stays true unless a caller changes it after
        /// construction.
        /// </summary>
        public bool IsContinueButtonVisible { get; set; } = true;

        public ConversionFoldersInformationViewModel(SyncPoint[] uploadingSyncPoints, SyncPoint[] syncPointsWithOpenFiles, string title, string dialogBody, string cancelButtonText)
        {
            // Uploading sync points come first. A sync point found in both arrays is listed twice,
            // once per reason, and a null array throws here.
            foreach (var syncPoint in uploadingSyncPoints)
            {
                SyncPointsList.Add(new DirectoryNameAndReason(syncPoint.Name, Messages.ConversionFoldersInformationView_UploadingSyncpoints));
            }

            foreach (var syncPoint in syncPointsWithOpenFiles)
            {
                SyncPointsList.Add(new DirectoryNameAndReason(syncPoint.Name, Messages.ConversionFoldersInformationView_OpenedFiles));
            }

            this.DialogTitle = title;
            this.DialogBody = dialogBody;
            this.CancelButton = cancelButtonText;
        }

        public ConversionFoldersInformationViewModel(string[] directoryNames, string title, string dialogBody,
            string cancelButtonText)
        {
            foreach (var directoryName in directoryNames)
            {
                // Entries built by this constructor carry an empty reason.
                SyncPointsList.Add(new DirectoryNameAndReason(directoryName, string.Empty));
            }

            this.DialogTitle = title;
            this.DialogBody = dialogBody;
            this.CancelButton = cancelButtonText;
        }
    }

    /// <summary>
    /// Read-only pair of a folder name and the reason shown beside it. A default instance has both
    /// values null.
    /// </summary>
    public struct DirectoryNameAndReason
    {
        public string DirectoryName { get; }
        public string Reason { get; }

        public DirectoryNameAndReason(string directoryName, string reason)
        {
            this.DirectoryName = directoryName;
            this.Reason = reason;
        }
    }
}
