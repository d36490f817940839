using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Dordalor.Client.Rest;
using Dordalor.Client.Startup;
using Group = Dordalor.Client.Sync.Group;

namespace Dordalor.Client.Sync
{
    /// <summary>
    /// The users and groups of the signed-in user's company, asked of the service in the home
    /// regional orchestration layer with the session's token. Group suggestions are the company's
    /// groups whose name holds the keyword.
    /// </summary>
    public class CompanyUsersAndGroups : ICompanyUsersAndGroups, IInitializable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(CompanyUsersAndGroups));

        private ServiceLocator serviceLocator;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        private Guid CompanyId => this.serviceLocator.Settings.RegistrySettings.CompanyId;

        private int HomeLayerId => this.serviceLocator.Sync.RegionalOrchestrationLayerSet.HomeRegionalOrchestrationLayer.Id;

        /// <summary>
        /// Reading the token blocks the calling thread until the session connects, so every request
        /// below may wait here.
        /// </summary>
        private string Token => this.serviceLocator.Sync.Session.GetTokenOrBlock(log);

        public IEnumerable<string> GetCompanyUsersEmail()
        {
            // Users without an email address are dropped, so the list never holds null or empty
            // entries.
            return this.GetCompanyUsers().Select(u => u.EmailAddress).Where(e => !string.IsNullOrEmpty(e));
        }

        public IEnumerable<User> GetCompanyUsers()
        {
            // A null reply becomes an empty list, so callers never get null.
            return this.serviceLocator.Sync.WebServicesClient.GetCompanyUsers(this.CompanyId, this.Token, this.HomeLayerId)
                   ?? new User[0];
        }

        public IEnumerable<Group> GetCompanyGroups()
        {
            var groups = this.serviceLocator.Sync.WebServicesClient.GetCompanyGroups(this.CompanyId, this.Token, this.HomeLayerId)
                         ?? new Rest.Group[0];
            // ToArray converts once, so each enumeration of the result doesn't build new Group
            // objects.
            return groups.Select(g => new Group(g)).ToArray();
        }

        public IEnumerable<UserSuggestResult> GetCompanyUserSuggestions(string keyword, int count)
        {
            return this.serviceLocator.Sync.WebServicesClient.GetCompanyUserSuggestions(this.CompanyId, keyword, count, this.Token, this.HomeLayerId)
                   ?? new UserSuggestResult[0];
        }

        public IEnumerable<Group> GetCompanyGroupSuggestions(string keyword, int count)
        {
            // Groups are filtered here from the full list, not by the service. A null or empty
            // keyword matches every group, and a group with no name matches only then. Case is
            // ignored in the current culture, so "dev" matches "DevOps". A count of zero or less
            // gives none.
            return this.GetCompanyGroups()
                .Where(g => string.IsNullOrEmpty(keyword) || (g.Name ?? string.Empty).IndexOf(keyword, StringComparison.CurrentCultureIgnoreCase) >= 0)
                .Take(count)
                .ToArray();
        }
    }
}
