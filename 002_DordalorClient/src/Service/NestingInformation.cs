/*
 * Describes where a path sits among sync points: an optional ancestor and any child sync points,
 * which are sorted by path when constructed.
 */
using System.Collections.Generic;
using System.Linq;

using Dordalor.Client.Sync;

namespace Dordalor.Client.Service
{
    public class NestingInformation
    {
        readonly string path;
        readonly SyncPoint ancestorSyncPoint;
        readonly SyncPoint[] childSyncPoints;

        public NestingInformation(string path, SyncPoint ancestorSyncPoint, IEnumerable<SyncPoint> childSyncPoints)
        {
            this.path = path;
            this.ancestorSyncPoint = ancestorSyncPoint;
            // Sorting uses the default culture-sensitive string comparer, and a null
            // childSyncPoints throws here.
            this.childSyncPoints = childSyncPoints.OrderBy(sp => sp.Path).ToArray();
        }

        public string Path { get { return path; } }
        /// <summary>
        /// True when an ancestor exists or at least one child does; with no ancestor and no
        /// children it is false.
        /// </summary>
        public bool WillBeNested { get { return ancestorSyncPoint != null || childSyncPoints.Length != 0; } }
        public SyncPoint AncestorSyncPoint { get { return ancestorSyncPoint; } }
        public IEnumerable<SyncPoint> ChildSyncPoints { get { foreach(var child in childSyncPoints) yield return child; } }
    }
}
