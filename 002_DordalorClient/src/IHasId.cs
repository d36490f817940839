/*
 * Exposes a key of type TKey; UniqueQueue.Construct keys items by it.
 */
namespace Dordalor.Client
{
    public interface IHasId<TKey>
    {
        TKey Id { get; }
    }
}
