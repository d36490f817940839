using System.Collections.Generic;

namespace Dordalor.Client.IO
{
    public interface IDirectoryAdapter : IFileSystemItemAdapter
    {
        IList<string> GetFiles();

        IList<string> GetDirectories();

        IEnumerable<IFileSystemItemAdapter> GetFileSystemItems();

        /// <summary>
        /// Deletes the folder with everything in it.
        /// </summary>
        void RecursiveDelete();
    }
}
