/*
 * Fetches the server's upload list on each poll and republishes each listed file for upload
 * through the base class. The explicit IStartable.Start forwards to the poller's own Start.
 */
using System;
using log4net;
using Dordalor.Client.Rest;
using Dordalor.Client.Startup;

namespace Dordalor.Client.Sync
{
    public class UploadListPoller : FileNotStoredPoller, IUploadListPoller, IStartable
    {
        void IStartable.Start()
        {
            Start();
        }

        protected override TimeSpan Poll()
        {
            var uploadList = session.GetUploadList();

            foreach (var file in uploadList.FilesToUpload)
            {
                SyncPoint syncPoint;
                // Files whose sync point id is unknown locally are skipped without logging.
                if (syncPointSet.TryGetById(file.SyncpointId, out syncPoint))
                {
                    PublishFileNotStored(syncPoint, file);
                }
            }

            return TimeSpan.Zero;
        }
    }
}
