/*
 * A hash outcome that separates failures worth retrying from final failures.
 */
namespace Dordalor.Client.Hash
{
    public enum HashStatus
    {
        Succeeded,
        Failed,
        FailedNeedRetry
    }
}
