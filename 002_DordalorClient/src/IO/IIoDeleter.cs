/*
 * Deletes the local folder found at a sync root path.
 */
using Dordalor.Client.Cache;

namespace Dordalor.Client.IO
{
    public interface IIoDeleter
    {
        void DeleteLocalFolder(SyncPath rootPath);
    }
}
