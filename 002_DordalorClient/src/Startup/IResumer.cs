/*
 * Resumes work for a tracked folder, a tracked file, or a sync point.
 */
using Dordalor.Client.Cache;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Startup
{
    public interface IResumer
    {
        void Resume(TrackedFolder trackedFolder);
        void Resume(TrackedFile trackedFile);
        void Resume(SyncPoint syncPoint);
    }
}
