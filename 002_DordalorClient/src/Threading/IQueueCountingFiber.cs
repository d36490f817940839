/*
 * Retlang fiber that exposes how many items are queued and an underlying fiber.
 */
using Retlang.Core;
using Retlang.Fibers;

namespace Dordalor.Client.Threading
{
    public interface IQueueCountingFiber : IFiber
    {
        int QueueCount { get; }
        IFiber Fiber { get; }
    }
}
