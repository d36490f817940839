/*
 * One-time upgrade that runs on the first session connection, finds mapped sync points nested
 * inside other mapped sync points, and asks for them to be migrated. PerformUpgrade waits while
 * the client is paused, checks the upgrade tracker, and runs the subclass cleanup. It then gets
 * the sync points from the session and compares every mapped pair. Nested points are logged with
 * their owners and machine mappings, gathered into a CSV, and published as one
 * MigrateNestedSyncPoints message. The upgrade is marked complete whether or not any nested points
 * were found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.Rest;
using Dordalor.Client.Sync;
using SyncPoint = Dordalor.Client.Rest.SyncPoint;

namespace Dordalor.Client.Upgrade
{
    public abstract class UpgradeFromNestedSyncpoints : IUpgradeFromNestedSyncpoints
    {
        protected abstract void CleanUpAllowNestedSyncpoints();
        protected ServiceLocator serviceLocator;
        private SyncPath defaultSyncPointLocation;
        private readonly ILog log = LogManager.GetLogger(typeof( UpgradeFromNestedSyncpoints ));

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            serviceLocator.Events.SessionConnectionMessage.SubscribeOnce(
                serviceLocator.Threading.CreateNewFiber(this),
                _ => PerformUpgrade());
        }

        public void PerformUpgrade()
        {
            serviceLocator.Threading.Pauser.BlockWhilePaused();
            if (!serviceLocator.Upgrade.UpgradeTracker.IsUpgradeNeeded(UpgradeNeeded.UpgradeFromNestedSyncPoints))
            {
                return;
            }

            CleanUpAllowNestedSyncpoints();

            // Must be read before the pair loop, because IsNestedUnder compares against it.
            defaultSyncPointLocation = serviceLocator.Settings.RegistrySettings.DefaultSyncPointLocation;

            ISession session = serviceLocator.Sync.Session;

            SyncPoint[] syncpoints = session.GetSyncPoints(1, false, false, true, false, null, true).SyncPoints;

            var nestedSyncPointDictionary = new Dictionary<long, SyncPoint>();

            // Every ordered pair of distinct mapped points is tested, so the work grows with the
            // square of the count. A child nested under several parents is stored once, keyed by
            // its Id.
            foreach (var parent in syncpoints.Where(p => p.Mapped))
            {
                foreach (var child in syncpoints.Where(p => p.Mapped && parent.Id != p.Id))
                {
                    // Two points with the same path, compared ignoring case, are not treated as
                    // nested.
                    if (IsNestedUnder(new SyncPath(parent.Path), new SyncPath(child.Path))
                        && !parent.Path.Equals(child.Path, StringComparison.OrdinalIgnoreCase)) // In unit test, I can have weird corner case.
                    {
                        nestedSyncPointDictionary[child.Id] = child; // avoid duplicate
                    }
                }
            }

            if (nestedSyncPointDictionary.Count > 0)
            {
                var logTextForNestedSyncPoints = new StringBuilder();
                // The CSV starts with the header from resources, then has one quoted Name,Path row
                // per nested point with embedded quotes doubled, so a name My "X" becomes "My
                // ""X""".
                var csvContents = new StringBuilder(Resources.Messages.Upgrade_FromNestedSyncPointsCSV.Trim());
                csvContents.AppendLine();
                var nestedSyncPointInfos = new List<MigrateNestedSyncPoints.NestedSyncPointInfo>();
                foreach (var nestedSyncPoint in nestedSyncPointDictionary.Values)
                {
                    nestedSyncPointInfos.Add(new MigrateNestedSyncPoints.NestedSyncPointInfo(nestedSyncPoint.Name,
                                                                                             nestedSyncPoint.Owner.Id,
                                                                                             nestedSyncPoint.Path));

                    logTextForNestedSyncPoints.AppendLine(string.Format("SyncPoint: {0}, Owner: {1} ({2})",
                                                                        nestedSyncPoint.Name,
                                                                        nestedSyncPoint.Owner.EmailAddress,
                                                                        nestedSyncPoint.Owner.Id));
                    foreach (var mapping in nestedSyncPoint.Mappings)
                    {
                        logTextForNestedSyncPoints.AppendLine(string.Format("\tMachine: {0} ({1}), Path: {2}",
                                                                            mapping.Machine.Name,
                                                                            IsOS(mapping.Path),
                                                                            mapping.Path));
                    }
                    csvContents.AppendLine(string.Format("\"{0}\",\"{1}\"",
                                                         nestedSyncPoint.Name.Replace("\"", "\"\""),
                                                         nestedSyncPoint.Path.Replace("\"", "\"\"")));
                }

                log.WarnFormat("Upgraded an installation with nested syncpoints:\n{0}",
                               logTextForNestedSyncPoints.ToString());

                serviceLocator.Upgrade.MigrateNestedSyncPoints.Publish(new MigrateNestedSyncPoints(
                        nestedSyncPointInfos,
                        csvContents.ToString()));
            }

            serviceLocator.Upgrade.UpgradeTracker.SetUpgradeComplete(UpgradeNeeded.UpgradeFromNestedSyncPoints);
        }

        /// <summary>
        /// A child counts as nested only when it lies within the parent and both sit on the same
        /// side of the default sync point location. With the default at C:\Sync, C:\Sync\A\B under
        /// C:\Sync\A is nested, but a point inside C:\Sync is not nested under one at C:\, which
        /// lies outside it.
        /// </summary>
        private bool IsNestedUnder(SyncPath parent, SyncPath child)
        {
            if (child.IsContainedWithin(parent))
            {
                if (parent.IsContainedWithin(defaultSyncPointLocation) &&
                    child.IsContainedWithin(defaultSyncPointLocation))
                {
                    return true;
                }

                if (!parent.IsContainedWithin(defaultSyncPointLocation) &&
                    !child.IsContainedWithin(defaultSyncPointLocation))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Infers the mapping's platform from its separator: any forward slash means Mac, otherwise
        /// Windows.
        /// </summary>
        private OSType IsOS(string mappingPath)
        {
            if (mappingPath.Contains("/"))
            {
                return OSType.Mac;
            }
            return OSType.Windows;
        }
    }
}
