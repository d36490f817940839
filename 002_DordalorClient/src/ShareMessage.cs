/*
 * Builds the relative URL path of the share-folder page, either for a folder path on a machine or
 * for an existing sync point.
 */
using System;

namespace Dordalor.Client
{
	public class ShareMessage
	{
		public readonly string UrlPath;
		private const string ExistingPathFormat = "/Files/ShareFolder.aspx?VirtualFolderId={0}#cookie={1}{2}";
		private const string NewPathFormat = "/Files/ShareFolder.aspx?MachineId={0}&FolderPath={1}#cookie={2}";
		private const string ManageTabParam = "&manage";

		public ShareMessage(Guid machineId, string path, string storageEndpointCookie)
		{
			this.UrlPath = string.Format("/Files/ShareFolder.aspx?MachineId={0}&FolderPath={1}#cookie={2}",
				machineId, Uri.EscapeDataString(path), Uri.EscapeDataString(storageEndpointCookie));
		}

		public ShareMessage(int syncPointId, string storageEndpointCookie, bool isShared = false)
		{
			// Only the cookie is escaped here; with syncPointId 5 and isShared true the path ends
			// with "VirtualFolderId=5#cookie=", the escaped cookie and "&manage", which falls
			// after the '#' inside the fragment.
			this.UrlPath = string.Format("/Files/ShareFolder.aspx?VirtualFolderId={0}#cookie={1}{2}", syncPointId,
				Uri.EscapeDataString(storageEndpointCookie), isShared ? "&manage" : string.Empty);
		}

		public override string ToString()
		{
			return this.UrlPath;
		}
	}
}
