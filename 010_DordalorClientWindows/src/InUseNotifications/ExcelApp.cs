using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using log4net;
using Dordalor.Client.InUseNotifications;

namespace Dordalor.Client.Windows.InUseNotifications
{
    /// <summary>
    /// Class representing instance of <a href="https://msdn.microsoft.com/en-us/library/office/ff821473.aspx">Excel.Application</a>
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Excel")]
    internal sealed class ExcelApp : OfficeApp
    {
        /// <summary>
        /// Logger shared by all Excel app instances.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(ExcelApp));

        /// <summary>
        /// Creates instance of ExcelApp class.
        /// </summary>
        /// <param name="officeDocumentStateTrackers">The collection of all document trackers used to get information about documents in use.</param>
        /// <param name="processId">Process, this <a href="https://msdn.microsoft.com/en-us/library/office/ff821473.aspx">Excel.Application</a> instance is assignes to. Determined by calling <a href="https://msdn.microsoft.com/en-us/library/ms633522%28v=vs.85%29.aspx">GetWindowThreadProcessId</a></param>
        /// <param name="applicationVersion">Application version of <a href="https://msdn.microsoft.com/en-us/library/office/ff821473.aspx">Excel.Application</a> instance.</param>
        public ExcelApp(OfficeDocumentStateTrackers officeDocumentStateTrackers, uint processId, string applicationVersion) : base(officeDocumentStateTrackers, processId, OfficeAppType.Excel, applicationVersion)
        {
        }

        /// <summary>
        /// <see cref="IOfficeApp.EnumerateFilesOverride"/>
        /// </summary>
        protected override IEnumerable<OfficeFileInUse> EnumerateFilesOverride()
        {
            // Only Excel trackers are used. The list is copied before the loop, so later changes
            // to the tracker collection do not affect this enumeration.
            IList<ExcelDocumentStateTracker> documentStateTrackers = GetDocumentStateTrackers().OfType<ExcelDocumentStateTracker>().ToList();
            foreach (var documentStateTracker in documentStateTrackers)
            {
                // Trackers with no file name are logged and skipped, since no file can be reported
                // for them.
                if (string.IsNullOrEmpty(documentStateTracker.Filename))
                {
                    log.DebugFormat(CultureInfo.InvariantCulture, "Skipping a document with empty name [{0}].", this);
                    continue;
                }
                // A workbook with unsaved changes is reported as in use; a saved one is reported
                // as idle. One whose saved state cannot be read is skipped.
                bool? saved = documentStateTracker.IsDocumentSaved;
                if (saved == null)
                {
                    continue;
                }
                var oFile = this.CreateOfficeFileInUse(documentStateTracker.Filename,
                    saved.Value
                        ? FileInUseStatus.StatusIdle
                        : FileInUseStatus.StatusInUse);
                yield return oFile;
            }
        }
    }
}
