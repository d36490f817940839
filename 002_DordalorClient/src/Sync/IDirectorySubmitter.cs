/*
 * Flushable, counted submitter that reports how many directories remain unsubmitted.
 */
namespace Dordalor.Client.Sync
{
    public interface IDirectorySubmitter : ISubmitter, IFlushable, IHasCount<int>
    {
        int NumUnsubmittedDirectories { get; }
    }
}
