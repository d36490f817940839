/*
 * Holds the outcome of an unmount: a status and the files with their processes that are reported
 * for it. The status-only constructor and the shared Success instance use an empty sequence in
 * place of null.
 */
using System.Linq;
using Dordalor.Client.Resources;

namespace Dordalor.Client.Drive
{
    public class UnmountResult
    {
        public static UnmountResult Success { get; } = new UnmountResult(UnmountStatus.Success);

        public UnmountResult(UnmountStatus status) : this(status, Enumerable.Empty<FileAndProcess>()) {}

        public UnmountResult(UnmountStatus status, System.Collections.Generic.IEnumerable<FileAndProcess> openFiles)
        {
            Status = status;
            OpenFiles = openFiles;
        }

        public UnmountStatus Status { get; }
        public System.Collections.Generic.IEnumerable<FileAndProcess> OpenFiles { get; }
    }
}
