/*
 * Reports the workbooks open in one Excel process as files in use. It walks the Excel trackers
 * held by the base class, skips any workbook without a file name or a readable saved state, and
 * yields one Opened or Edited entry for each remaining workbook.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using log4net;
using Dordalor.Client.Properties;
using Dordalor.Client.Threading;
using Dordalor.Client.Resources;

namespace Dordalor.Client.InUseNotifications
{
    internal sealed class ExcelApp : OfficeApp
    {
        #region Fields

        private static readonly ILog log = LogManager.GetLogger(typeof(ExcelApp));

        #endregion

        #region Constructors

        public ExcelApp(
            OfficeDocumentStateTrackers officeDocumentStateTrackers,
            uint processId,
            string applicationVersion)
            : base(officeDocumentStateTrackers, processId, OfficeAppType.MicrosoftExcel, applicationVersion)
        {
        }

        #endregion

        #region Methods

        protected override IEnumerable<OfficeFileInUse> EnumerateFilesOverride()
        {
            // OfType keeps only Excel trackers, and trackers of any other kind are ignored. The
            // method is an iterator, so trackers are read only as the caller enumerates.
            foreach (var docStateTracker in GetDocumentStateTrackers().OfType<ExcelDocumentStateTracker>())
            {
                // Without a file name there is nothing to report, so the workbook is logged at
                // debug level and skipped rather than reported with no name.
                if (string.IsNullOrEmpty(docStateTracker.Filename))
                {
                    log.DebugFormat(CultureInfo.InvariantCulture, Strings.Debug_CouldNotDetermineTheNameOfTheOpenDocumentFormat, this);
                    continue;
                }

                // Saved maps to Opened and unsaved maps to Edited; a workbook released or gone
                // with Excel gives null from IsDocumentSaved and is skipped.
                var saved = docStateTracker.IsDocumentSaved;
                if (saved == null)
                {
                    continue;
                }

                // CreateOfficeFileInUse is the base-class factory. For example, a tracker whose
                // Saved is false yields an Edited entry for its FullName.
                var officeFileInUse = CreateOfficeFileInUse(
                    docStateTracker.Filename,
                    saved.Value ? FileInUseStatus.Opened : FileInUseStatus.Edited);

                yield return officeFileInUse;
            }
        }

        #endregion
    }
}
