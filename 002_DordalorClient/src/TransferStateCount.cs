namespace Dordalor.Client
{
    /// <summary>
    /// Bytes to transfer and bytes transferred, for downloads and for uploads.
    /// </summary>
    public class TransferStateCount
    {
        public TransferStateCount(long downloadTotal, long downloadCompleted, long uploadTotal, long uploadCompleted)
        {
            this.DownloadTotal = downloadTotal;
            this.DownloadCompleted = downloadCompleted;
            this.UploadTotal = uploadTotal;
            this.UploadCompleted = uploadCompleted;
        }

        public long DownloadTotal { get; }

        public long DownloadCompleted { get; }

        public long UploadTotal { get; }

        public long UploadCompleted { get; }
    }
}
