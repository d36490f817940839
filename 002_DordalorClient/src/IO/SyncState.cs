/*
 * Byte-sized sync states whose explicit values differ from their listing order.
 */
namespace Dordalor.Client.IO
{
    public enum SyncState : byte
    {
        Synchronized = 0,

        Removed = 1,
        Added = 2,
        Added_NeedsHash = 6,

        Updated = 3,

        CheckIfUpdated = 4,

        Updated_Rehash = 5,
    }
}
