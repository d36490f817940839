/*
 * A directory item that lists its child directories and files as path strings.
 */
using System.Collections.Generic;

namespace Dordalor.Client.IO
{
    public interface IDirectory : IFileSystemItem
    {
        IList<string> GetDirectories();
        IList<string> GetFiles();
    }
}
