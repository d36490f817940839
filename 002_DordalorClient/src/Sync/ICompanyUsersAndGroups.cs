/*
 * Company directory lookups: all user emails, users and groups, plus keyword suggestions for users
 * and groups capped by a count, matching ISyncService's methods of the same names.
 */
using System.Collections.Generic;
using Dordalor.Client.Rest;

namespace Dordalor.Client.Sync
{
    public interface ICompanyUsersAndGroups
    {
        IEnumerable<string> GetCompanyUsersEmail();

        IEnumerable<Group> GetCompanyGroups();

        IEnumerable<User> GetCompanyUsers();

        IEnumerable<UserSuggestResult> GetCompanyUserSuggestions(string keyword, int count);

        IEnumerable<Group> GetCompanyGroupSuggestions(string keyword, int count);
    }
}
