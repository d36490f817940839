using System.IO;
using System.IO.Compression;

namespace Dordalor.Client.UI.WPF.Helpers
{
    /// <summary>
    /// A zip file on disk that files are added to one at a time, each under its own name (a file
    /// added again replaces its entry); every addition is written at once, so there is nothing to
    /// close. Files another program still writes (the logs) are read as they are. LogFilesManager
    /// calls it.
    /// </summary>
    public class ZipArchive
    {
        private readonly string path;

        public ZipArchive(string path)
        {
            this.path = path;
        }

        public void AddFile(string file)
        {
            using (var zip = new System.IO.Compression.ZipArchive(new FileStream(path, FileMode.OpenOrCreate), ZipArchiveMode.Update))
            using (var source = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            {
                var name = Path.GetFileName(file);
                zip.GetEntry(name)?.Delete();
                using (var entry = zip.CreateEntry(name).Open())
                {
                    source.CopyTo(entry);
                }
            }
        }
    }
}
