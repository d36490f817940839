/*
 * Refreshes quotas with no argument, or for one regional orchestration layer id.
 */
namespace Dordalor.Client.Sync
{
    public interface IQuotaState
    {
        void RefreshQuotas();
        void RefreshQuotas(int regionalOrchestrationLayerId);
    }
}
