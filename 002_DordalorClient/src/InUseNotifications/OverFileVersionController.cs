/*
 * Acts on Office documents for the base file-version controller. Closing and save-as-and-close
 * look up the running Office application for a FileInUse through the InUseTracker, and return
 * false when none is found. Opening a downloaded file picks a Word, PowerPoint or Excel helper by
 * app type. It runs on its own STA background thread that the caller joins, so the result comes
 * back synchronously.
 */
using Dordalor.Client.Cache;
using Dordalor.Client.OfficeStuff;
using System;
using System.Threading;

namespace Dordalor.Client.InUseNotifications
{
    public sealed class OverFileVersionController : FileVersionController
    {
        /// <summary>
        /// Supplies the OfficeApp that holds a given file; both the close and save paths use it.
        /// </summary>
        private readonly InUseTracker inUseTracker;

        public OverFileVersionController(InUseTracker inUseTracker)
        {
            this.inUseTracker = inUseTracker;
        }

        protected override bool CloseOfficeDocument(FileInUse file, bool closeAppIfNoOpenFiles = false)
        {
            if (file == null)
            {
                throw new ArgumentNullException(StringObfuscator._("file"));
            }

            var app = GetApplicationForFile(file);

            if (app == null)
            {
                return false;
            }

            // The Office app is addressed by the original path computed from the sync path.
            return app.CloseDocument(file.SyncPath.CalculateOriginalPath(), closeAppIfNoOpenFiles);
        }

        protected override bool SaveFileAndClose(FileInUse file, SyncPath newFilename)
        {
            if (file == null)
            {
                throw new ArgumentNullException(StringObfuscator._("file"));
            }

            var app = GetApplicationForFile(file);

            if (app == null)
            {
                return false;
            }

            // Both the current and the new name are converted to original paths before the
            // save-as.
            return app.SaveDocumentAsAndClose(file.SyncPath.CalculateOriginalPath(), newFilename.CalculateOriginalPath());
        }

        /// <summary>
        /// Returns false instead of throwing when the helper reports failure or throws. Exceptions
        /// are logged as warnings with the type and path.
        /// </summary>
        private bool OpenOfficeFile(SyncPath syncPath, OfficeAppType appType)
        {
            bool fileOpened = false;
            try
            {
                switch (appType)
                {
                    case OfficeAppType.MicrosoftWord:
                        fileOpened = WordHelper.OpenFile(syncPath.CalculateOriginalPath());
                        break;
                    case OfficeAppType.MicrosoftPowerPoint:
                        fileOpened = PowerPointHelper.OpenFile(syncPath.CalculateOriginalPath());
                        break;
                    case OfficeAppType.MicrosoftExcel:
                        fileOpened = ExcelHelper.OpenFile(syncPath.CalculateOriginalPath());
                        break;
                    // An unknown app type throws here, but the catch below turns it into a logged
                    // warning and a false result.
                    default:
                        throw new NotSupportedException(string.Format(StringObfuscator._("Unable to open file of type {0}. This type is not supported."), appType));
                }
                if (!fileOpened)
                {
                    log.WarnFormat(StringObfuscator._("Unable to open file of type {0} with name {1}"), appType, syncPath);
                }
            }
            catch (Exception e)
            {
                log.Warn(string.Format(StringObfuscator._("Unable to open file of type {0} with name {1}"), appType, syncPath), e);
            }
            return fileOpened;
        }

        protected override bool OpenDownloadedFile(SyncPath syncPath, OfficeAppType appType)
        {
            bool fileWasOpened = false;

            var thread = new Thread(() =>
                {
                    fileWasOpened = OpenOfficeFile(syncPath, appType);
                }) { IsBackground = true };
            // The apartment state is set before Start, so the Office helpers run on an STA thread.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();

            // We have to run it synchronous, so it is important to join the thread to make sure it is actually finished.
            thread.Join();

            // This is read only after Join, so the lambda's assignment has finished. If opening
            // failed, the value stays false.
            return fileWasOpened;
        }

        private OfficeApp GetApplicationForFile(FileInUse file)
        {
            return inUseTracker.GetOfficeAppByFileInUse(file);
        }
    }
}
