/*
 * Read-only display model for one sync error that wraps an alert message. Each property reads
 * through to the wrapped alert on every access. The error type is the localized download or upload
 * label, chosen by the alert's IsDownloadError flag.
 */
using Dordalor.Client.Cache;
using Dordalor.Client.UI.WPF.Resources;

namespace Dordalor.Client.UI.WPF.Model
{
    public class SyncErrorModel
    {
        private AlertMessage alertMessage;

        public SyncErrorModel(AlertMessage alertMessage)
        {
            this.alertMessage = alertMessage;
        }

        public string FileName
        {
            get
            {
                return this.alertMessage.SyncPath.OriginalName;
            }
        }

        public string ErrorDetail
        {
            get
            {
                return this.alertMessage.Message;
            }
        }

        public string FilePath
        {
            get
            {
                return this.alertMessage.SyncPath.CalculateOriginalPath();
            }
        }

        public string SyncErrorType
        {
            get
            {
                return this.alertMessage.IsDownloadError ? Messages.SyncError_Download : Messages.SyncError_Upload;
            }
        }
    }
}
