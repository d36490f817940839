/*
 * Declares an Id of type TKey, which UniqueQueue.Construct uses as the queue key.
 */
namespace Dordalor.Client.Collections
{
    public interface IHasId<TKey>
    {
        TKey Id { get; }
    }
}
