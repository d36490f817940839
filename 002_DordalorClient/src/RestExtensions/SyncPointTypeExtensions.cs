using Dordalor.Client.Rest;

namespace Dordalor.Client.RestExtensions
{
    public static class SyncPointTypeExtensions
    {
        /// <summary>
        /// Special SyncPointTypes are SyncPoint types that can have sub Syncpoints. i.e. My Document, My Music, etc.
        /// </summary>
        public static bool IsSpecialSyncPointType(this SyncPointType? @this)
        {
            // A null value is never special, so callers can pass an unset type without checking it
            // first.
            return @this.HasValue && @this.Value.IsSpecialSyncPointType();
        }

        /// <summary>
        /// Special SyncPointTypes are SyncPoint types that can have sub Syncpoints. i.e. My Document, My Music, etc.
        /// </summary>
        public static bool IsSpecialSyncPointType(this SyncPointType @this)
        {
            // Only these five types count as special; any other value, including one added to the
            // enum later, returns false.
            return @this.IsAny(
                SyncPointType.MyDocuments,
                SyncPointType.MyMusic,
                SyncPointType.MyPictures,
                SyncPointType.Desktop,
                SyncPointType.Favorites);
        }
    }
}
