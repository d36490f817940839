using Newtonsoft.Json;
using Dordalor.Client.Communication.Messages;
using Dordalor.Client.Cache;
using Dordalor.Client.Database;
using Dordalor.Client.Util;
using Dordalor.Common.Api.V1.Dto;

namespace Dordalor.Client
{
	/// <summary>
	/// Adds no members, so only its type distinguishes it from file exclusions.
	/// </summary>
	public class FolderExclusionMessage : FileExclusionMessage
	{
		public FolderExclusionMessage(SyncPath syncPath, bool isExcluded)
			: base(syncPath, isExcluded)
		{
		}
	}
}
