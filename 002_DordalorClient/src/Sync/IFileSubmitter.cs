/*
 * Flushable, counted submitter that reports how many files remain unsubmitted.
 */
namespace Dordalor.Client.Sync
{
    public interface IFileSubmitter : ISubmitter, IFlushable, IHasCount<int>
    {
        int NumUnsubmittedFiles { get; }
    }
}
