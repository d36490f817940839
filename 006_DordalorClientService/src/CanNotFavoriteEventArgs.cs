/*
 * Holds a sync path together with the reason it could not be favorited. Both values are fixed by
 * the constructor and read back only through getter-only properties.
 */
using Dordalor.Client.Cache;
using Dordalor.Client.Drive;

namespace Dordalor.Client.Service
{
    public class CanNotFavoriteEventArgs
    {
        readonly SyncPath syncPath;
        readonly CanNotFavoriteReason reason;

        /// <summary>
        /// Stores both arguments exactly as given, without any validation.
        /// </summary>
        public CanNotFavoriteEventArgs(SyncPath syncPath, CanNotFavoriteReason reason)
        {
            this.syncPath = syncPath;
            this.reason = reason;
        }

        public SyncPath SyncPath
        {
            get
            {
                return this.syncPath;
            }
        }

        public CanNotFavoriteReason Reason
        {
            get
            {
                return this.reason;
            }
        }
    }
}
