/*
 * Folder variant of the file exclusion message; its constructor only forwards both arguments to
 * the base.
 */
using Newtonsoft.Json;
using Dordalor.Client.Cache;

namespace Dordalor.Client
{
	public class FolderExclusionMessage : FileExclusionMessage
	{
		public FolderExclusionMessage(SyncPath syncPath, bool isExcluded)
			: base(syncPath, isExcluded)
		{
		}
	}
}
