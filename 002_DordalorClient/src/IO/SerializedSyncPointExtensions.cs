/*
 * Among mapped sync points, picks the one nearest above a given path, unless that ancestor sits
 * above the default sync point location. SyncPath converts each point's Path so GetAncestor can
 * compare paths through their ParentSyncPath chains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dordalor.Client.Cache;
using Dordalor.Client.Sync.Serialized;

namespace Dordalor.Client.IO
{
    public static class SerializedSyncPointExtensions
    {
        public static SyncPoint GetAncestor(this IEnumerable<SyncPoint> syncPoints, SyncPath syncPath, SyncPath defaultSyncPointLocation )
        {
            SyncPoint nearestAncestor = null;

            foreach( var sp in syncPoints.Where( sp => Sync.SyncPointStateEx.IsMapped(sp.State) ) )
            {
                // A point qualifies when its path appears in the chain produced by flattening the
                // target's ParentSyncPath links.
                if( syncPath.Flatten(sp => sp.ParentSyncPath).Contains( sp.SyncPath() ) )
                {
                    if( null != nearestAncestor )
                    {
                        // A later match replaces the current one only if the current one lies in
                        // its parent chain, so the deeper one wins: with points at /a and /a/b, a
                        // path under /a/b gets /a/b.
                        if( sp.SyncPath().Flatten(p => p.ParentSyncPath).Contains( nearestAncestor.SyncPath() ) )
                        {
                            nearestAncestor = sp;
                        }
                    }
                    else
                    {
                        nearestAncestor = sp;
                    }
                }
            }

            if( null != nearestAncestor )
            {
                // When the path lies under the default location and that location lies under the
                // found ancestor, null is returned instead.
                if( syncPath.Flatten( sp => sp.ParentSyncPath ).Contains( defaultSyncPointLocation )
                    && defaultSyncPointLocation.Flatten(sp => sp.ParentSyncPath).Contains( nearestAncestor.SyncPath() ) )
                {
                    nearestAncestor = null;
                }
            }

            return nearestAncestor;
        }

        public static SyncPath SyncPath(this SyncPoint syncPoint)
        {
            return new SyncPath(syncPoint.Path);
        }
    }
}
