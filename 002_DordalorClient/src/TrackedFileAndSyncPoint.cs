/*
 * Immutable pair of a TrackedFile and a SyncPoint; two pairs are equal only when both their files
 * and their sync points are equal.
 */
using System;
using Dordalor.Client.Cache;
using Dordalor.Client.Properties;
using Dordalor.Client.Sync;

namespace Dordalor.Client
{
    public class TrackedFileAndSyncPoint
    {
        private readonly TrackedFile trackedFile;
        private readonly SyncPoint syncPoint;

        public TrackedFileAndSyncPoint(TrackedFile trackedFile, SyncPoint syncPoint)
        {
            this.trackedFile = trackedFile;
            this.syncPoint = syncPoint;
        }

        public TrackedFile TrackedFile
        {
            get { return trackedFile; }
        }

        public SyncPoint SyncPoint
        {
            get { return syncPoint; }
        }

        public override bool Equals(object obj)
        {
            return obj.IfIs<TrackedFileAndSyncPoint>(cfasp => trackedFile.Equals(cfasp.trackedFile) && syncPoint.Equals(cfasp.syncPoint));
        }

        /// <summary>
        /// Hashes only the tracked file's Id, so pairs that share a file but differ in sync point
        /// land together and Equals separates them. Both fields must be non-null for this and
        /// Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return trackedFile.Id.GetHashCode();
        }
    }
}
