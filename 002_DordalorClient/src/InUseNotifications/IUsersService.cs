/*
 * Looks up users by Guid within a regional orchestration layer, and fetches avatar bytes for one
 * email or for many, keyed by email; size defaults to 80.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Dordalor.Client.Rest;
using log4net;

namespace Dordalor.Client.InUseNotifications
{
	public interface IUsersService
	{
		IEnumerable<User> GetUsersById(IEnumerable<Guid> userIds, int regionalOrchestrationLayerId);
		byte[] GetAvatar(string email, uint size = 80);
		IDictionary<string, byte[]> GetAvatars(IEnumerable<string> emails, uint size = 80);
	}
}
