/*
 * Looks up users by id within a regional orchestration layer, and fetches avatar bytes by email,
 * one at a time or as a dictionary.
 */
using System;
using System.Collections.Generic;
using Dordalor.Client.Rest;

namespace Dordalor.Client.Sync
{
    public interface IUsersService
    {
        IEnumerable<User> GetUsersById(IEnumerable<Guid> userIds, int regionalOrchestrationLayerId);
        /// <summary>
        /// Both avatar methods use a size of 80 when the caller omits it.
        /// </summary>
        byte[] GetAvatar(string email, uint size = 80);
        IDictionary<string, byte[]> GetAvatars(IEnumerable<string> emails, uint size = 80);
    }
}
