using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using log4net;
using Microsoft.Office.Interop.Word;

namespace Dordalor.Client.InUseNotifications
{
    /// <summary>
    /// WordApp tracks all the documents that belong to a single Microsoft Word Application (FileEditingServer) and
    /// can account of all files in use.
    /// </summary>
    sealed class WordApp : OfficeApp
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(WordApp));

        public WordApp(OfficeDocumentStateTrackers officeDocumentStateTrackers, uint processId, string applicationVersion)
            :
            base(officeDocumentStateTrackers, processId, OfficeAppType.MicrosoftWord, applicationVersion)
        {
        }

        /// <summary>
        /// A sequence of full file paths that are known to be in use. A file is in use when we were called at least once in each
        /// of OpenFileExternal/CloseFileExternal/SaveFileExternal while this file was open, and CloseFileExternal/SaveFileExternal
        /// were not called afterwards.
        /// </summary>
        protected override IEnumerable<OfficeFileInUse> EnumerateFilesOverride()
        {
            // Only Word trackers are considered; trackers of other types are silently skipped.
            foreach (var stateTracker in this.GetDocumentStateTrackers().OfType<WordDocumentStateTracker>())
            {
                // A tracker without a file name yet produces no entry instead of an empty path.
                if (string.IsNullOrEmpty(stateTracker.Filename))
                {
                    log.DebugFormat(CultureInfo.InvariantCulture, "PPT app {0} tracked window with no filename associated, not returning any file in use", this);
                    continue;
                }
                // Saved is read on the dispatcher; a document closed or released in the meantime
                // gives null and produces no entry.
                var saved = stateTracker.IsDocumentSaved;
                if (saved == null)
                {
                    continue;
                }
                var fileInUse = this.CreateOfficeFileInUse(stateTracker.Filename, saved.Value ? FileInUseStatus.Opened : FileInUseStatus.Edited);
                yield return fileInUse;
            }
        }
    }
}
