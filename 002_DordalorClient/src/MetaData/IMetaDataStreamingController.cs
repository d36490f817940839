/*
 * Reports whether metadata streaming is on, and the limit on non-purgeable items in the database.
 */
namespace Dordalor.Client.MetaData
{
    public interface IMetaDataStreamingController
    {
        bool IsEnabled { get; }

        long MaxNonPurgeableItemsInDb { get; }

        bool IsNonPurgeableItemsInDbLimitExceeded { get; }
    }
}
