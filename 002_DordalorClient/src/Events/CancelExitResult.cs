/*
 * Holds why an exit was cancelled together with any files and their processes still open, and
 * offers shared instances for the reasons that carry no files.
 */
namespace Dordalor.Client.Events
{
    using System.Collections.Generic;
    using System.Linq;

    using Dordalor.Client.Events;

    public class CancelExitResult
    {
        /// <summary>
        /// Passes an empty sequence, so OpenFiles is never null when this constructor is used.
        /// </summary>
        public CancelExitResult(CancelExitReason reason)
            : this(reason, Enumerable.Empty<FileAndProcess>())
        {
        }

        public CancelExitResult(CancelExitReason reason, IEnumerable<FileAndProcess> openFiles)
        {
            this.Reason = reason;
            this.OpenFiles = openFiles;
        }

        public static CancelExitResult None { get; } = new CancelExitResult(CancelExitReason.None);

        public static CancelExitResult UploadInProgress { get; } =
            new CancelExitResult(CancelExitReason.UploadInProgress);

        public CancelExitReason Reason { get; }

        public IEnumerable<FileAndProcess> OpenFiles { get; }
    }
}
