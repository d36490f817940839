/*
 * Wraps one Word document COM object for a tracked document window. It reads the full name and
 * saved state through `OfficeHelper.Dispatcher`, closes the document without saving, and saves it
 * under a new name. Word's by-ref optional arguments are filled with `Type.Missing`. When asked
 * to, a close that leaves Word with no windows also quits Word. `Document` becomes null after that
 * quit path or on dispose, and the readers then report false or null. A hidden editing window is
 * reported as a special view mode.
 */
namespace Dordalor.Client.Windows.InUseNotifications
{
    using System;

    using log4net;

    using Microsoft.Office.Interop.Word;

    using Dordalor.Client.Windows.Interop;

    using W=Microsoft.Office.Interop.Word;

    internal sealed class WordDocumentStateTracker : OfficeDocumentStateTracker
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(WordDocumentStateTracker));
        private bool disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="WordDocumentStateTracker" /> class.
        /// </summary>
        public WordDocumentStateTracker(WindowInUse documentWindow, IntPtr nameChangeWindowHandle, W._Document document)
            : base(documentWindow, nameChangeWindowHandle)
        {
            if (document == null)
            {
                // A null document is rejected, because every member below goes through it.
                throw new ArgumentException("document");
            }
            this.Document = document;
            // A failed name read is logged and does not throw from the constructor.
            this.RefreshFilename();
        }

        public W._Document Document { get; private set; }

        public override bool RefreshFilename()
        {
            // Local copy, so the dispatched lambda keeps its object even if the property is
            // cleared meanwhile.
            W._Document doc = this.Document;
            if (doc != null)
            {
                try
                {
                    this.Filename = OfficeHelper.Dispatcher.InvokeFunc(
                        () =>
                        {
                            return doc.FullName;
                        });
                    // Returns false when `Document` is null or reading `FullName` throws.
                    return true;
                }
                catch (Exception ex)
                {
                    // Document probably got closed
                    log.Debug("Getting document fullname failed", ex);
                }
            }
            return false;
        }

        public override bool? IsDocumentSaved
        {
            get
            {
                W._Document doc = this.Document;
                if (doc != null)
                {
                    try
                    {
                        return OfficeHelper.Dispatcher.InvokeFunc(
                            () =>
                            {
                                // Word's `Saved` is already a bool, so no tri-state conversion is
                                // needed, unlike PowerPoint.
                                return doc.Saved;
                            });
                    }
                    catch (Exception ex)
                    {
                        // Document is closing
                        log.Debug("Getting document saved state failed", ex);
                    }
                }
                // Null means unknown, and `WordApp` then leaves the file out.
                return null;
            }
        }

        protected override void ConnectEventsInternal()
        {
            // No events are connected; both methods leave `eventsConnected` false.
            this.eventsConnected = false;
        }

        protected override void DisconnectEventsInternal()
        {
            this.eventsConnected = false;
        }

        protected override IntPtr GetRibbonCommandBarDockHandle()
        {
            return WordHelper.GetRibbonCommandBarDockHandle(this.AppMainWindowHandle);
        }

        protected override bool GetSpecialViewMode()
        {
            // If we are in Print review mode, the editing window will not be visible
            var hasHiddenEditingWindow = this.DocumentWindow.Handle != IntPtr.Zero && !NativeMethods.IsWindowVisible(this.DocumentWindow.Handle);
            return hasHiddenEditingWindow;
        }

        public override void FileClose(bool closeAppIfNoOpenFiles = false)
        {
            // Quitting Word is attempted only when this flag is set.
            if (closeAppIfNoOpenFiles)
            {
                this.CloseDocumentAndTerminateApplicationIfNoOpenDocuments();
            }
            else
            {
                W._Document doc = this.Document;
                // False asks Word to close without saving changes.
                object saveChanges = false;
                // The remaining by-ref optional arguments get `Type.Missing` so Word uses its
                // defaults.
                object originalFormat = Type.Missing;
                object routeDocument = Type.Missing;
                // This plain close keeps the `Document` reference until `Dispose`.
                doc.Close(ref saveChanges, ref originalFormat, ref routeDocument);
            }
        }

        private void CloseDocumentAndTerminateApplicationIfNoOpenDocuments()
        {
            _Application app = null;
            Windows wnds = null;
            try
            {
                // The application and window collection are read before `Close`, while the
                // document is still open.
                app = this.Document.Application;
                wnds = app.Windows;

                W._Document doc = this.Document;
                object saveChanges = false;
                object originalFormat = Type.Missing;
                object routeDocument = Type.Missing;
                doc.Close(ref saveChanges, ref originalFormat, ref routeDocument);

                // With zero windows left, the document and window references are released and Word
                // is asked to quit.
                if (wnds.Count == 0)
                {
                    COMInterop.SafeReleaseComObject(this.Document);
                    this.Document = null;
                    COMInterop.SafeReleaseComObject(wnds);
                    wnds = null;
                    try
                    {
                        log.Debug(string.Format("Request {0} to quit as it has no open files.", this.DocumentWindow.AppType));
                        // The values are reset to `Type.Missing`, so `Quit` is not passed the
                        // false used for `Close`.
                        saveChanges = Type.Missing;
                        originalFormat = Type.Missing;
                        routeDocument = Type.Missing;
                        app.Quit(ref saveChanges, ref originalFormat, ref routeDocument);
                    }
                    catch (Exception x)
                    {
                        // A failed quit is logged as a warning and not rethrown.
                        log.Warn(
                            string.Format("Unexpected error occurred while closing {0} [PID: {1}]", this.DocumentWindow.AppType, this.DocumentWindow.ProcessId),
                            x);
                    }
                }
            }
            finally
            {
                // `wnds` is null when it was already released above, which avoids a double
                // release.
                COMInterop.SafeReleaseComObject(wnds);
                COMInterop.SafeReleaseComObject(app);
            }
        }

        public override void FileSaveAs(string fullFilename)
        {
            W._Document doc = this.Document;

            // Boxed into an object because `SaveAs` takes every argument by ref; all arguments
            // except the name are `Type.Missing`.
            object filename = fullFilename;
            object fileFormat = Type.Missing;
            object lockComments = Type.Missing;
            object password = Type.Missing;
            object addToRecentFiles = Type.Missing;
            object writePassword = Type.Missing;
            object readOnlyRecommended = Type.Missing;
            object embedTruetypeFonts = Type.Missing;
            object saveNativePictureFormat = Type.Missing;
            object saveFormsData = Type.Missing;
            object saveAsAoct = Type.Missing;
            object encoding = Type.Missing;
            object insertLineBreaks = Type.Missing;
            object allowSubstitutions = Type.Missing;
            object lineEnding = Type.Missing;
            object addBiDiMarks = Type.Missing;

            doc.SaveAs(
                ref filename,
                ref fileFormat,
                ref lockComments,
                ref password,
                ref addToRecentFiles,
                ref writePassword,
                ref readOnlyRecommended,
                ref embedTruetypeFonts,
                ref saveNativePictureFormat,
                ref saveFormsData,
                ref saveAsAoct,
                ref encoding,
                ref insertLineBreaks,
                ref allowSubstitutions,
                ref lineEnding,
                ref addBiDiMarks);
        }

        protected override void Dispose(bool disposing)
        {
            if (this.disposed)
            {
                return;
            }

            if (disposing)
            {
                // Cleared before the release, so later readers see null instead of a released
                // object.
                W._Document doc = this.Document;
                this.Document = null;

                COMInterop.SafeReleaseComObject(doc);
            }

            // Marked disposed, and the base is disposed, even when `disposing` is false.
            this.disposed = true;
            base.Dispose(disposing);
        }
    }
}
