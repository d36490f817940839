/*
 * Anything holding watchers that can remove all of them at once.
 */
namespace Dordalor.Client.IO
{
    public interface IWatcher
    {
        void RemoveAllWatchers();
    }
}
