/*
 * A single-method contract given a sync point, a log and REST File records; it returns nothing.
 */
using System.Collections.Generic;
using Dordalor.Client.Rest;
using Dordalor.Client.Sync;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;
using log4net;

namespace Dordalor.Client.MetaData
{
    public interface IHashVerifier
    {
        void GetMissingHashes(SyncPoint syncPoint, ILog log, IEnumerable<File> restFiles);
    }
}
