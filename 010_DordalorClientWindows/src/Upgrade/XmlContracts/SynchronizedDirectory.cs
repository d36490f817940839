/*
 * Data for one synchronized directory: its virtual path, a list of directory strings and one
 * SynchronizedFile record per file.
 */
namespace Dordalor.Client.Windows.Upgrade.XmlContracts
{
    using System.Collections.Generic;

    public class SynchronizedDirectory
    {
        public string VirtualPath;
        public List<string> Directories;
        public List<SynchronizedFile> Files;
    }
}
