/*
 * Declares a submit queue that takes tracked files and reports how many files and directories are
 * still unsubmitted.
 */
using Dordalor.Client.Cache;

namespace Dordalor.Client.Sync
{
    public interface ISubmitter
    {
        void QueueToSubmit(TrackedFile file);
        bool AddToSubmitQueueIfHashAlreadyInQueue(TrackedFile trackedFile, HashAndLengthAndStorageEndpointId hashAndLengthAndStorageEndpointId);
        int? MaxBatchSize { get; set; }
        int NumUnsubmittedFiles { get; }
        int NumUnsubmittedDirectories { get; }
    }
}
