
/*
 * Reports download progress as a file count plus the bytes to download and the bytes already
 * downloaded.
 */
namespace Dordalor.Client
{
	public class DownloadCountReceived
	{
		public int FileCount { get; }

		public long NumBytesToDownload { get; }

		public long NumBytesDownloaded { get; }

		public DownloadCountReceived(int fileCount, long numBytesToDownload, long numBytesDownloaded)
		{
			this.FileCount = fileCount;
			this.NumBytesToDownload = numBytesToDownload;
			this.NumBytesDownloaded = numBytesDownloaded;
		}

		public override string ToString()
		{
			return string.Format(Properties.Resources.DownloadCountReceived_ToString, this.FileCount, this.NumBytesToDownload);
		}

		/// <summary>
		/// NumBytesDownloaded is left out of equality, so two reports that differ only in bytes
		/// already downloaded count as equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			DownloadCountReceived downloadCountReceived = obj as DownloadCountReceived;
			if (downloadCountReceived != null)
				return downloadCountReceived.NumBytesToDownload == this.NumBytesToDownload && downloadCountReceived.FileCount == this.FileCount;
			return false;
		}

		public override int GetHashCode()
		{
			// Hashing the byte total alone stays consistent with Equals, which always requires
			// that total to match.
			return this.NumBytesToDownload.GetHashCode();
		}
	}
}
