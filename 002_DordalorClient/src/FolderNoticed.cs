/*
 * Marks a folder found during a scan as added, recording whether the scan was recursive so that
 * recursive and flat notices for one path stay distinct.
 */
using Dordalor.Client.Cache;
using Dordalor.Client.Scan;
using Dordalor.Client.Rest;

namespace Dordalor.Client
{
	public class FolderNoticed : SubmitFolder
	{
		private readonly ScanType scanType;

		public FolderNoticed(SyncPath syncPath, ScanType scanType)
			: base(syncPath, FolderStatus.Added)
		{
			this.scanType = scanType;
		}

		public bool Recurse
		{
			get
			{
				return this.scanType == ScanType.Recursive;
			}
		}

		public override int GetHashCode()
		{
			// Negating the hash for non-recursive notices lets the two scan kinds for one path
			// hash apart, matching Equals, which also compares Recurse.
			if (this.Recurse)
				return this.SyncPath.GetHashCode();
			return -1 * this.SyncPath.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			FolderNoticed folderNoticed = obj as FolderNoticed;
			if (folderNoticed != null)
				return this.syncPath == folderNoticed.syncPath && this.Recurse == folderNoticed.Recurse;
			return false;
		}

		public override string ToString()
		{
			return string.Format(Properties.Resources.FolderNoticed_to_String, this.SyncPath, this.Recurse);
		}
	}
}
