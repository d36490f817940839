/*
 * Records, for a path, the sync point above it and the sync points below it, and reports that the
 * path will be nested when either exists. Child sync points are sorted by path on construction.
 * ChildSyncPoints yields them one by one, so callers cannot reach the stored array.
 */
using System.Collections.Generic;
using System.Linq;

using Dordalor.Client.Sync;


namespace Dordalor.Client.Service {
    public class NestingInformation
    {
        private readonly string path;
        private readonly SyncPoint ancestorSyncPoint;
        private readonly SyncPoint[] childSyncPoints;

        public NestingInformation(string path, SyncPoint ancestorSyncPoint, IEnumerable<SyncPoint> childSyncPoints)
        {
            this.path = path;
            this.ancestorSyncPoint = ancestorSyncPoint;
            this.childSyncPoints = childSyncPoints.OrderBy(sp => sp.Path).ToArray();
        }

        public string Path => path;

        public bool WillBeNested => ancestorSyncPoint != null || childSyncPoints.Length > 0;

        public SyncPoint AncestorSyncPoint => ancestorSyncPoint;

        public IEnumerable<SyncPoint> ChildSyncPoints {
            get {
                foreach (var syncPoint in childSyncPoints)
                {
                    yield return syncPoint;

                }
            }
        }
    }
}
