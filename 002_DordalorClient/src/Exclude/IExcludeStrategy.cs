/*
 * Applies one way of excluding a given sync path.
 */
using Dordalor.Client.Cache;

namespace Dordalor.Client.Exclude
{
    public interface IExcludeStrategy
    {
        void Exclude(SyncPath syncPath);
    }
}
