/*
 * Base for cached files and folders, holding the database id and sync path they share and leaving
 * Synchronized to each subclass. Items are hashed by id and printed by type name and original
 * path.
 */
using System;
using Dordalor.Client.Collections;

namespace Dordalor.Client.IO
{
    public abstract class CachedItem : IHasId<long>
    {
        protected readonly long id;
        private readonly SyncPath syncPath;
        public abstract bool Synchronized { get; }

        protected CachedItem(long id, SyncPath syncPath)
        {
            this.id = id;
            this.syncPath = syncPath;
        }

        public long Id
        {
            get { return id; }
        }

        public SyncPath SyncPath
        {
            get { return syncPath; }
        }

        public override int GetHashCode()
        {
            return id.GetHashCode();
        }

        public override string ToString()
        {
            // Items without a path, such as the placeholder root folder built while loading, print
            // as null.
            if (null != this.SyncPath)
                return String.Format("{0}: {1}", GetType().Name, this.SyncPath.OriginalPath);
            return GetType().Name + ": null";
        }
    }
}
