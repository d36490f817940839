/*
 * Tracks one open Word document for in-use notifications. It holds the Word document COM object,
 * reads the document's full path and its saved flag on OfficeHelper.Dispatcher, and can close or
 * save the document. WordApp reads Filename and IsDocumentSaved from each tracker and skips a
 * document whose name is empty or whose saved flag is null. Dispose releases the document and sets
 * it to null, so later reads report failure instead of calling into COM.
 */
using System;
using log4net;
using Dordalor.Client.Drive.Interop;

namespace Dordalor.Client.InUseNotifications
{
    using _Document = Microsoft.Office.Interop.Word._Document;

    sealed class WordDocumentStateTracker : OfficeDocumentStateTracker
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(WordDocumentStateTracker));

        public WordDocumentStateTracker(WindowInUse documentWindow, IntPtr nameChangeWindowHandle, _Document document)
            : base(documentWindow, nameChangeWindowHandle)
        {
            // The check runs before RefreshFilename, so a tracker never starts without a document
            // to read its name from.
            if (document == null)
                throw new ArgumentException("Document cannot be null");

            this.Document = document;
            // If this read fails, it is only logged, and Filename keeps whatever value the base
            // constructor left in it.
            this.RefreshFilename();
        }

        public _Document Document { get; private set; }

        private bool disposed;

        public override bool RefreshFilename()
        {
            // The property is copied once, so a Dispose that sets it to null between the check and
            // the dispatcher call cannot cause a null dereference.
            var document = this.Document;
            if (document != null)
            {
                try
                {
                    // FullName is read through the dispatcher rather than on the calling thread.
                    // Any COM failure, such as a document that is already closed, drops to the
                    // catch and returns false.
                    Filename = OfficeHelper.Dispatcher.InvokeFunc(() => document.FullName);
                    return true;
                }
                catch (Exception e)
                {
                    log.Debug("Failed to refresh Word file name", e);
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true or false from Word's Saved flag. Returns null when the document has been
        /// released or the read throws, and WordApp then produces no entry for this document.
        /// </summary>
        public override bool? IsDocumentSaved
        {
            get
            {
                var document = this.Document;
                if (document != null)
                {
                    try
                    {
                        return OfficeHelper.Dispatcher.InvokeFunc(() => document.Saved);
                    }
                    catch (Exception e)
                    {
                        log.Debug("Failed to read Word document saved state", e);
                    }
                }
                return null;
            }
        }

        protected override void ConnectEventsInternal()
        {
            // No Word document events are subscribed here, so the flag stays false after both
            // connecting and disconnecting.
            eventsConnected = false;
        }

        protected override void DisconnectEventsInternal()
        {
            eventsConnected = false;
        }

        protected override IntPtr GetRibbonCommandBarDockHandle()
        {
            // The ribbon bar is searched under the application's main window, not under the
            // document window.
            return WordHelper.GetRibbonCommandBarDockHandle(this.AppMainWindowHandle);
        }

        protected override bool GetSpecialViewMode()
        {
            // A zero handle gives false. The result is true only when there is a real document
            // window and that window is hidden.
            return (this.DocumentWindow.Handle != IntPtr.Zero) && !NativeMethods.IsWindowVisible(this.DocumentWindow.Handle);
        }

        public override void FileClose(bool closeAppIfNoOpenFiles = false)
        {
            // Both branches close the document without saving. An exception from Close propagates
            // to the caller, after the finally block has released the COM references.
            if (closeAppIfNoOpenFiles)
            {
                object saveChanges;
                object originalFormat = System.Type.Missing;
                object routeDocument = System.Type.Missing;

                Microsoft.Office.Interop.Word._Application app = null;
                Microsoft.Office.Interop.Word.Windows windows = null;
                try
                {
                    app = this.Document.Application;
                    windows = app.Windows;
                    // The false value discards unsaved changes; the remaining Close arguments are
                    // left to Word's defaults.
                    saveChanges = false; 
                    this.Document.Close(ref saveChanges, ref originalFormat, ref routeDocument);

                    // The window count is read after the close, so it counts only the windows
                    // still open. For example, with two documents open, closing one leaves a count
                    // of 1 and Word keeps running.
                    if (windows.Count == 0)
                    {
                        COMInterop.SafeReleaseComObject(this.Document);
                        // The document is already closed, so it is released and set to null at
                        // once, and later reads return false or null.
                        this.Document = null;
                        COMInterop.SafeReleaseComObject(windows);
                        // Setting windows to null keeps the finally block from releasing this
                        // object a second time.
                        windows = null;

                        try
                        {
                            log.Debug(string.Format("SaveFileAndCloseFileExternal({0}) quitting app now that there are no more docs open", this.DocumentWindow.AppType));
                            routeDocument = System.Type.Missing;
                            originalFormat = System.Type.Missing;
                            saveChanges = System.Type.Missing;
                            // A failure to quit is logged and not rethrown, because the document
                            // has already been closed.
                            app.Quit(ref routeDocument, ref originalFormat, ref saveChanges);
                        }
                        catch (Exception e)
                        {
                            log.Warn(string.Format("SaveFileAndCloseFileExternal({0}, PID: {1}) quitting failed", this.DocumentWindow.AppType, this.DocumentWindow.ProcessId), e);
                        }
                    }
                }
                finally
                {
                    COMInterop.SafeReleaseComObject(windows);
                    COMInterop.SafeReleaseComObject(app);
                }
            }
            else
            {
                object saveChanges = false;
                object originalFormat = System.Type.Missing;
                object routeDocument = System.Type.Missing;
                // This branch keeps the closed Document referenced, and Dispose releases it later.
                this.Document.Close(ref saveChanges, ref originalFormat, ref routeDocument);
            }
        }

        public override void FileSaveAs(string fullFilename)
        {
            object filename = fullFilename;
            object missing = System.Type.Missing;
            // Only the path is given; the other fifteen arguments are Missing. Filename is not
            // updated here.
            Document.SaveAs(ref filename, ref missing, ref missing, ref missing,
                ref missing, ref missing, ref missing, ref missing,
                ref missing, ref missing, ref missing, ref missing,
                 ref missing, ref missing, ref missing, ref missing);
        }

        protected override void Dispose(bool disposing)
        {
            // Without this guard, a second Dispose call would reach base.Dispose again.
            if (disposed)
                return;

            if (disposing)
            {
                var document = Document;
                // The property is set to null before the release, so concurrent readers see null
                // rather than a released object.
                Document = null;
                COMInterop.SafeReleaseComObject(document);
            }

            disposed = true;

            base.Dispose(disposing);
        }
    }
}
