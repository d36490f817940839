/*
 * An immutable pair of a file name and a process name.
 */
namespace Dordalor.Client
{
    public class FileAndProcess
    {
        public FileAndProcess(string fileName, string processName)
        {
            FileName = fileName;
            ProcessName = processName;
        }

        public string FileName { get; }

        public string ProcessName { get; }
    }
}
