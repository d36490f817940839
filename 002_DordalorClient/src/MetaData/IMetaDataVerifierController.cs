/*
 * Declares the entry points for metadata recovery, which can run in the background for a whole
 * request or iteratively in the foreground per folder, with queries for whether either kind is
 * running.
 */
using System.Collections.Generic;
using Dordalor.Client.Cache;

namespace Dordalor.Client.MetaData
{
    public interface IMetaDataVerifierController
    {
        void Recover(MetaDataRecoveryReason metaDataRecoveryReason, TrackedFolder trackedFolder, ISyncDataCacheModifier syncDataCacheModifier);
        bool IsBackgroundRecoveryInProgress { get; }
        /// <summary>
        /// processId is optional and defaults to null when the caller has no process to attribute
        /// the recovery to.
        /// </summary>
        IEnumerable<TrackedItem> RecoverIterativelyInForeground(TrackedFolder trackedFolder, int? processId = null);
        bool IsIterativeForegroundRecoveryInProgress(TrackedFolder trackedFolder);
    }
}
