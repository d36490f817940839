/*
 * Implements the sync point link manager contract with no links at all. Initialization does
 * nothing, enumeration yields nothing, and both lookups report failure, so callers always take
 * their not-found path.
 */
using System.Collections.Generic;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Drive
{
    public class DisabledSyncPointLinkManager : ISyncPointLinkManager, IInitializable    
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(DisabledSyncPointLinkManager));

        public void Initialize(ServiceLocator serviceLocator)
        {
            
        }

        public IEnumerable<SyncPointLink> GetLinks()
        {
            // Yields an empty sequence rather than null, so callers can enumerate without a null
            // check.
            yield break;
        }

        public bool TryGetSyncPointLink(SyncPath linkPath, out SyncPointLink syncPointLink)
        {
            syncPointLink = null;

            return false;
        }

        public bool TryGetSyncPointLink(SyncPointId syncPointId, out SyncPointLink syncPointLink)
        {
            syncPointLink = null;

            return false;
        }
    }
}
