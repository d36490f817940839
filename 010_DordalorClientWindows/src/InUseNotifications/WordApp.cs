/*
 * Lists the files open in a Word process by asking each Word document tracker for its name and
 * saved state. The class holds no COM objects of its own.
 */
namespace Dordalor.Client.Windows.InUseNotifications
{
    using System.Collections.Generic;
    using System.Linq;

    using log4net;

    using Dordalor.Client.InUseNotifications;
    using Dordalor.Client.Windows.Interop;

    internal sealed class WordApp : OfficeApp
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(WordApp));

        public WordApp(OfficeDocumentStateTrackers officeDocumentStateTrackers, uint processId, string applicationVersion)
            : base(officeDocumentStateTrackers, processId, OfficeAppType.Word, applicationVersion)
        {
        }

        #region Overrides of OfficeApp
        
        /// <summary>
        /// Iterated lazily, so each enumeration reads Filename and Saved when the entry is
        /// produced. A document whose saved state cannot be read produces no entry.
        /// </summary>
        protected override IEnumerable<OfficeFileInUse> EnumerateFilesOverride()
        {
            // `OfType` skips trackers that are not Word trackers.
            foreach (WordDocumentStateTracker documentStateTracker in this.GetDocumentStateTrackers().OfType<WordDocumentStateTracker>())
            {
                // Empty names are skipped before any saved-state COM read is made.
                if (string.IsNullOrEmpty(documentStateTracker.Filename))
                {
                    log.DebugFormat(System.Globalization.CultureInfo.InvariantCulture, "Skipping a document with empty name [{0}].", this);
                    continue;
                }

                bool? saved = documentStateTracker.IsDocumentSaved;
                if (saved == null)
                {
                    continue;
                }

                // Entries are not de-duplicated by name, so two trackers with the same file give
                // two entries.
                var officeFileInUse = this.CreateOfficeFileInUse(
                    documentStateTracker.Filename,
                    saved.Value ? FileInUseStatus.Saved : FileInUseStatus.NotSaved);

                yield return officeFileInUse;
            }
        }

        #endregion
    }
}
