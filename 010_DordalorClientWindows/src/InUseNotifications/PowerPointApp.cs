/*
 * Tracks the presentations open in one PowerPoint process: it reports each file in use with its
 * saved state, and it reacts to presentation and window events by refreshing or removing document
 * state trackers. The handlers share state through three fields. `windowsCountBeforeWindowClose`
 * is captured before a close: by `PresentationClose` on 2010 and earlier, or by `WindowDeactivate`
 * on 2013 and later. `PresentationCloseFinal2010Up` compares it with the live window count to
 * decide whether COM calls must stop. `WindowActivate` turns COM calls back on and, on 2007 and
 * earlier, uses `closedPresentationFullName` to check whether the closed file is really gone. COM
 * arguments passed to the handlers are released before the base notifications run.
 */
namespace Dordalor.Client.Windows.InUseNotifications
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.InteropServices;

    using log4net;

    using Microsoft.Office.Interop.PowerPoint;

    using Dordalor.Client.InUseNotifications;
    using Dordalor.Client.Windows.Interop;

    using PP = Microsoft.Office.Interop.PowerPoint;

    internal sealed class PowerPointApp : OfficeApp
    {
        /// <summary>
        /// HRESULT compared against `COMException.ErrorCode`; this class treats it as a
        /// presentation that cannot be reached, logged as one opened in the Explorer preview pane
        /// or a protected window.
        /// </summary>
        private const int ObjectNotAvailableErrorCode = -2147188160;

        private static readonly ILog log = LogManager.GetLogger(typeof(PowerPointApp));
        private bool disposed;
        private Application application;

        /// <summary>
        /// Volatile because handlers write it and `EnumerateFilesOverride` reads it. The
        /// constructor and `WindowActivate` set it true; the close-final handler sets it false when
        /// the last window closes.
        /// </summary>
        private volatile bool comCallsAllowed;
        /// <summary>
        /// Window count taken before a close begins, read later by the close-final handler.
        /// Volatile for the same cross-thread reads.
        /// </summary>
        private volatile int windowsCountBeforeWindowClose;
        /// <summary>
        /// Name saved by `PresentationClose`, then read and cleared by `WindowActivate` or by the
        /// 2007 branch of `PresentationClose`, so it is consumed at most once.
        /// </summary>
        private string closedPresentationFullName;
        private DocumentWindows windows;

        public PowerPointApp(OfficeDocumentStateTrackers officeDocumentStateTrackers, uint processId, Application application)
            : base(officeDocumentStateTrackers, processId, OfficeAppType.PowerPoint, application.Version)
        {
            if (application == null)
            {
                throw new ArgumentNullException("application");
            }

            this.application = application;
            // Cached so the handlers can read `Count` without fetching the collection again.
            // Released in `Dispose`.
            this.windows = this.application.Windows;
            this.comCallsAllowed = true;
        }

        protected override IEnumerable<OfficeFileInUse> EnumerateFilesOverride()
        {
            // While COM calls are blocked, the caller gets a cancellation instead of a list. This
            // happens after the last window has closed and before the next window activation.
            if (!this.comCallsAllowed)
            {
                throw new OperationCanceledException();
            }

            var officeFilesInUse = new List<OfficeFileInUse>();

            // `OfType` skips trackers that are not PowerPoint trackers.
            foreach (PowerPointDocumentStateTracker documentStateTracker in this.GetDocumentStateTrackers().OfType<PowerPointDocumentStateTracker>())
            {
                try
                {
                    if (string.IsNullOrEmpty(documentStateTracker.Filename))
                    {
                        log.DebugFormat(CultureInfo.InvariantCulture, "Skipping a document with empty name [{0}].", this);

                        continue;
                    }

                    // Several windows can show the same presentation. The first tracker wins and
                    // the rest are skipped, compared with case-sensitive `==`.
                    if (officeFilesInUse.Exists(officeFile => officeFile.FullFileName == documentStateTracker.Filename))
                    {
                        continue;
                    }

                    // `Presentation.Saved` is a tri-state read over COM; any non-zero value
                    // converts to true and gives `Saved`.
                    var officeFileInUse = this.CreateOfficeFileInUse(
                        documentStateTracker.Filename,
                        Convert.ToBoolean(documentStateTracker.Presentation.Saved) ? FileInUseStatus.Saved : FileInUseStatus.NotSaved);

                    officeFilesInUse.Add(officeFileInUse);
                }
                catch (COMException e)
                {
                    // Only this error code is tolerated for each document, which is then left out.
                    // Any other `COMException` aborts the whole enumeration.
                    if (e.ErrorCode == ObjectNotAvailableErrorCode)
                    {
                        log.Debug(
                            string.Format(CultureInfo.InvariantCulture, "Cannot access a document opened in Explorer Preview pane [{0}]", this),
                            e);
                    }
                    else
                    {
                        throw;
                    }
                }
            }

            return officeFilesInUse;
        }

        // This handler is for Office2010 and above.
        private void PowerPointAppPresentationCloseFinal2010Up(Presentation presentation)
        {
            // Stays null if reading `FullName` throws, and the notifications below are then given
            // null.
            string fullName = null;

            try
            {
                fullName = presentation.FullName;
                // COM calls are blocked only when the name is non-empty and exactly one window
                // existed before the close and still exists. Example: counts 1 and 1 with
                // "C:\a.pptx" give false; counts 2 and 1 give true.
                var allowComCalls = !(!string.IsNullOrEmpty(fullName) && this.windowsCountBeforeWindowClose == 1 && this.windows.Count == 1);
                this.comCallsAllowed = allowComCalls;
            }
            catch (Exception e)
            {
                this.HandleException(e);
            }
            finally
            {
                // Released in `finally`, so the reference is dropped even when `FullName` throws.
                COMInterop.SafeReleaseComObject(presentation);
            }

            // Runs after the release and needs only the name string.
            this.OnFileClosed(fullName);
            this.OnFileStateChanged(fullName);
        }

        private void OnFileClosed(string filename)
        {
            // The trackers are put into an array before the loop removes them from the collection.
            var documentStateTrackers = this.GetDocumentStateTrackersByFileName(filename).ToArray();

            if (documentStateTrackers.Any())
            {
                // Close the all document state trackers with the specified file name
                foreach (OfficeDocumentStateTracker documentStateTracker in documentStateTrackers)
                {
                    // Removal is keyed by the tracker's document window handle, not by the file
                    // name.
                    this.officeDocumentStateTrackers.RemoveDocumentStateTracker(documentStateTracker.DocumentWindow.Handle);
                }
            }
        }

        /// <summary>
        /// There is no catch here. If `FullName` throws, the exception propagates after the release
        /// and neither notification runs.
        /// </summary>
        private void PowerPointAppPresentationSave(Presentation presentation)
        {
            string lastSaveFilename;
            try
            {
                lastSaveFilename = presentation.FullName;
                this.LogOfficeEvent("PresentationSave", lastSaveFilename);
            }
            finally
            {
                COMInterop.SafeReleaseComObject(presentation);
            }

            this.OnFileSaved(lastSaveFilename);
            this.OnFileStateChanged(lastSaveFilename);
        }

        private void OnFileSaved(string filename)
        {
            // A tracker already carries the saved name, so this was a plain save and nothing needs
            // updating.
            if (this.GetDocumentStateTrackersByFileName(filename).Any())
            {
                // a Doc state tracker for the save file already exists.
                return;
            }

            // we don't know which document window was saved. Hit them all until we find the right one.
            foreach (PowerPointDocumentStateTracker documentStateTracker in this.GetDocumentStateTrackers().OfType<PowerPointDocumentStateTracker>())
            {
                if (string.IsNullOrEmpty(documentStateTracker.Filename))
                {
                    log.DebugFormat(CultureInfo.InvariantCulture, "Skipping a document with empty name [{0}].", this);
                    continue;
                }

                // we want to know if the saved document is our document or not.
                string filenameBefore = documentStateTracker.Filename;
                // Re-reads `FullName`. If that read fails, `Filename` keeps its old value and the
                // tracker is treated as unchanged.
                documentStateTracker.RefreshFilename();
                string filenameAfter = documentStateTracker.Filename;

                // Case-insensitive, so a case-only change is not counted as a rename. Example:
                // "C:\a.pptx" becoming "C:\b.pptx" is logged. The loop never breaks, so every
                // tracker is refreshed.
                if (!string.Equals(filenameAfter, filenameBefore, StringComparison.InvariantCultureIgnoreCase))
                {
                    // apparently this document was the one saved. A later call to EnumerateFiles will create a new InUse file name entry.
                    log.DebugFormat("File \"{0}\" was saved as \"{1}\" [AppType={2}]", filenameBefore, filenameAfter, documentStateTracker.DocumentWindow.AppType);
                }
            }
        }

        // new slide (could indicate inserting something new or make changes to existing slide, value isn't relevant)
        private void PowerPointAppPresentationNewSlide(Slide slide)
        {
            try
            {
                // No file name is known for a slide event, so an empty string is logged and passed
                // on.
                this.LogOfficeEvent("PresentationNewSlide", string.Empty);
            }
            finally
            {
                COMInterop.SafeReleaseComObject(slide);
            }

            this.OnFileStateChanged(string.Empty);
        }

        // text on slide edited (could indicate inserting something new or editing existing text content)
        private void PowerPointAppWindowSelectionChange(Selection selection)
        {
            bool saved;
            // Starts as null so the release in `finally` is harmless if reading
            // `ActivePresentation` throws.
            _Presentation activePresentation = null;

            try
            {
                this.LogOfficeEvent("WindowSelectionChange", string.Empty);

                // we must not call State.get_Selection during this handler, and we don't need it.
                activePresentation = this.application.ActivePresentation;

                saved = OfficeHelper.ToBoolean(activePresentation.Saved);
            }
            finally
            {
                COMInterop.SafeReleaseComObject(activePresentation);
                COMInterop.SafeReleaseComObject(selection);
            }

            // Only a selection change in an unsaved presentation raises a state change. Exceptions
            // in the `try` propagate after the release.
            if (!saved)
            {
                this.OnFileStateChanged(string.Empty);
            }
        }

        // This handler is used for Office 2013 and 2007, buggy but somewhat reliable way of finding out that file has been closed/unlocked
        private void PowerPointAppPresentationClose(Presentation presentation)
        {
            bool windowClosed = false;
            try
            {
                var fullName = presentation.FullName;
                this.LogOfficeEvent("PresentationClose", fullName);

                this.closedPresentationFullName = fullName;

                // On 2010 and earlier the window count is captured here. On 2013 and later it is
                // captured in `WindowDeactivate`.
                if (this.ApplicationVersion <= OfficeAppVersion.Office2010)
                {
                    this.windowsCountBeforeWindowClose = this.windows.Count;
                }

                if (this.ApplicationVersion <= OfficeAppVersion.Office2007)
                {
                    // We close the document state tracker if this is the last open document window.
                    windowClosed = this.windows.Count == 1;
                }
            }
            catch (Exception e)
            {
                this.HandleException(e);
            }
            finally
            {
                COMInterop.SafeReleaseComObject(presentation);
            }

            // On 2007 and earlier, when the last window closes, the file is closed at once and the
            // saved name is cleared. Otherwise the name waits for `WindowActivate` to check it.
            if (this.ApplicationVersion <= OfficeAppVersion.Office2007 && windowClosed)
            {
                this.OnFileClosed(this.closedPresentationFullName);
                this.OnFileStateChanged(this.closedPresentationFullName);

                this.closedPresentationFullName = null;
            }
        }

        private void PowerPointAppWindowActivate(Presentation presentation, DocumentWindow window)
        {
            // Any window activation lifts the block set by the close-final handler.
            this.comCallsAllowed = true;

            // Take and clear, so a stale name is never checked twice.
            string closedPresentation = this.closedPresentationFullName;
            this.closedPresentationFullName = null;

            bool isFileClosed = false;
            try
            {
                if (this.ApplicationVersion <= OfficeAppVersion.Office2007 && !string.IsNullOrEmpty(closedPresentation))
                {
                    // Figure out if the file was closed or not
                    isFileClosed = !this.IsFileOpened(closedPresentation);
                }

                this.LogOfficeEvent("WindowActivate", window.Caption);
            }
            catch (Exception e)
            {
                this.HandleException(e);
            }
            finally
            {
                COMInterop.SafeReleaseComObject(presentation);
                COMInterop.SafeReleaseComObject(window);
            }

            // Runs after the release. `isFileClosed` stays false on failure, so an exception
            // suppresses the close notification.
            if (this.ApplicationVersion <= OfficeAppVersion.Office2007)
            {
                if (isFileClosed)
                {
                    this.OnFileClosed(closedPresentation);
                    this.OnFileStateChanged(closedPresentation);
                }
            }
        }

        // This handler is for Office 2013 and Office2007
        private void PowerPointAppWindowDeactivate(Presentation presentation, DocumentWindow window)
        {
            try
            {
                // On 2013 and later the window count is captured at deactivation, before the
                // close-final handler reads it.
                if (this.ApplicationVersion >= OfficeAppVersion.Office2013)
                {
                    // Get the count of windows before the app starts to close its windows
                    // User can press Ctrl+W/Alt+F4 for closing windows on win 7, so we can't track it by Office.ribbon.OnAction
                    // User can use use the File Menu in Office 2010, which will prevent us seeing the file close anyway.
                    this.windowsCountBeforeWindowClose = this.windows.Count;
                }
            
                this.LogOfficeEvent("WindowDeactivate", window.Caption);
            }
            catch (Exception e)
            {
                this.HandleException(e);
            }
            finally
            {
                COMInterop.SafeReleaseComObject(presentation);
                COMInterop.SafeReleaseComObject(window);
            }
        }

        /// <summary>
        /// Both branches only log, so the calling handler continues normally after an exception.
        /// </summary>
        private void HandleException(Exception exception)
        {
            var comException = exception as COMException;
            if (comException != null && comException.ErrorCode == ObjectNotAvailableErrorCode)
            {
                log.Debug("Cannot access a PowerPoint presentation opened in Explorer Preview pane or protected window");
            }
            else
            {
                // unexpected exception.
                log.Debug("Cannot access a PowerPoint presentation", exception);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Idempotent; a second call returns at once.
            if (this.disposed)
            {
                return;
            }

            if (disposing)
            {
                // The fields are cleared first, and the locals keep the objects for the release
                // action.
                DocumentWindows appWindows = this.windows;
                this.windows = null;

                Microsoft.Office.Interop.PowerPoint.Application app = this.application;
                this.application = null;

                // The COM releases go through `OfficeHelper.Dispatcher` rather than the calling
                // thread.
                OfficeHelper.Dispatcher.InvokeAction(() =>
                    {
                        COMInterop.SafeReleaseComObject(appWindows);
                        COMInterop.SafeReleaseComObject(app);
                    });
            }
            
            // Marked disposed, and the base is disposed, even when `disposing` is false.
            this.disposed = true;
            base.Dispose(disposing);
        }
    }
}
