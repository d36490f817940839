/*
 * Tracks one open Excel workbook for the in-use notification code. It keeps the workbook's full
 * path in Filename, reports whether the workbook is saved, closes it or saves it under a new name,
 * and turns workbook events into OnStateChanged calls. Workbook property reads go through
 * OfficeHelper.Dispatcher.InvokeFunc, and a failed read is logged and reported as false or null
 * rather than thrown. This object owns the Workbook COM reference. The reference is released on
 * Dispose, or earlier when FileClose quits Excel, and is set to null in both cases, so later reads
 * see null and return their fallback values.
 */
using System;
using log4net;
using Microsoft.Office.Interop.Excel;
using Dordalor.Client.Windows.Interop;

namespace Dordalor.Client.Windows.InUseNotifications
{
    internal sealed class ExcelDocumentStateTracker : OfficeDocumentStateTracker
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ExcelDocumentStateTracker));

        /// <summary>
        /// Guards Dispose: once true, further Dispose calls return before touching Workbook or the
        /// base class.
        /// </summary>
        private bool disposed;

        public ExcelDocumentStateTracker(WindowInUse documentWindow, IntPtr nameChangeWindowHandle, Workbook workbook)
            : base(documentWindow, nameChangeWindowHandle)
        {
            if (workbook == null)
            {
                throw new ArgumentNullException("workbook");
            }

            Workbook = workbook;

            // Fills Filename as soon as the tracker is built. A false result from a failed read is
            // ignored here, so construction still succeeds.
            RefreshFilename();
        }

        public Workbook Workbook { get; private set; }

        public override bool RefreshFilename()
        {
            // Copied to a local so the lambda below captures this reference even if Dispose sets
            // Workbook to null in the meantime.
            var workbook = Workbook;
            if (workbook != null)
            {
                try
                {
                    // On success Filename is replaced and true is returned. If the workbook is
                    // null or the read throws, Filename keeps its previous value and the method
                    // returns false.
                    Filename = OfficeHelper.Dispatcher.InvokeFunc(() => workbook.FullName);
                    return true;
                }
                catch (Exception ex)
                {
                    log.Debug("Getting workbook fullname failed", ex);
                }
            }

            return false;
        }

        /// <summary>
        /// Three states: true or false come from Workbook.Saved, and null means the workbook was
        /// released or the read failed. Callers that test for == true treat null like unsaved.
        /// </summary>
        public override bool? IsDocumentSaved
        {
            get
            {
                var workbook = Workbook;
                if (workbook != null)
                {
                    try
                    {
                        return OfficeHelper.Dispatcher.InvokeFunc(() => workbook.Saved);
                    }
                    catch (Exception ex)
                    {
                        log.Debug("Getting workbook saved state failed", ex);
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// With closeAppIfNoOpenFiles false, the workbook is just closed without saving changes.
        /// With true, Excel is also asked to quit when no windows remain after the close.
        /// </summary>
        public override void FileClose(bool closeAppIfNoOpenFiles = false)
        {
            if (closeAppIfNoOpenFiles)
            {
                Application application = null;
                Microsoft.Office.Interop.Excel.Windows windows = null;

                try
                {
                    application = Workbook.Application;
                    windows = application.Windows;

                    // Workbook.Close (and similar) will close a hidden instance of Excel if the last file is closed.
                    // It seems that you can avoid this by setting SaveChanges = false.
                    Workbook.Close(false);

                    // Counted after the close, so only the closed workbook's windows are gone. If
                    // Excel still shows another workbook, for example Count is 1, the application
                    // keeps running and only the references are released in finally.
                    if (windows.Count == 0)
                    {
                        // Workbook and windows are released and nulled before Quit, which leaves
                        // the finally block only the application reference to release and makes
                        // later Workbook reads see null.
                        COMInterop.SafeReleaseComObject(Workbook);
                        Workbook = null;
                        COMInterop.SafeReleaseComObject(windows);
                        windows = null;
                        try
                        {
                            log.Debug(
                                string.Format(
                                    "Request {0} to quit as it has no open files.",
                                    DocumentWindow.AppType));
                            application.Quit();
                        }
                        catch (Exception ex)
                        {
                            // A failing Quit is logged as a warning with the process id and not
                            // rethrown; the finally block still releases the application
                            // reference.
                            log.Warn(
                                string.Format(
                                    "Unexpected error occurred while closing {0} [PID: {1}]",
                                    DocumentWindow.AppType,
                                    DocumentWindow.ProcessId),
                                ex);
                        }
                    }
                }
                finally
                {
                    COMInterop.SafeReleaseComObject(windows);
                    COMInterop.SafeReleaseComObject(application);
                }
            }
            else
            {
                // The Workbook reference stays held here and is released by Dispose.
                Workbook.Close(false);
            }
        }

        public override void FileSaveAs(string fullFilename)
        {
            // SaveAs takes its twelve arguments by position. Only the file name and the seventh
            // argument, the access mode, are given, and every other slot stays Type.Missing so
            // Excel's defaults apply.
            Workbook.SaveAs(
                fullFilename,
                Type.Missing,
                Type.Missing,
                Type.Missing,
                Type.Missing,
                Type.Missing,
                XlSaveAsAccessMode.xlNoChange,
                Type.Missing,
                Type.Missing,
                Type.Missing,
                Type.Missing,
                Type.Missing);
        }

        private void LogWorkbookEvent(string officeEventName)
        {
        }

        /// <summary>
        /// Each workbook event handler below releases the COM arguments it receives without using
        /// them, then raises OnStateChanged so listeners recheck the document.
        /// </summary>
        private void WorkbookSheetChange(object sheet, Range target)
        {
            LogWorkbookEvent("SheetChange");
            COMInterop.SafeReleaseComObject(sheet);
            COMInterop.SafeReleaseComObject(target);
            OnStateChanged();
        }

        private void WorkbookSheetCalculate(object sheet)
        {
            LogWorkbookEvent("SheetCalculate");
            COMInterop.SafeReleaseComObject(sheet);
            OnStateChanged();
        }

        private void WorkbookNewSheet(object sheet)
        {
            LogWorkbookEvent("NewSheet");
            COMInterop.SafeReleaseComObject(sheet);
            OnStateChanged();
        }

        private void WorkbookSheetActivate(object sheet)
        {
            LogWorkbookEvent("SheetActivate");
            COMInterop.SafeReleaseComObject(sheet);
            OnStateChanged();
        }

        /// <summary>
        /// Looks for the ribbon dock under the application main window that the base class
        /// provides.
        /// </summary>
        protected override IntPtr GetRibbonCommandBarDockHandle()
        {
            return ExcelHelper.GetRibbonCommandBarDockHandle(AppMainWindowHandle);
        }

        protected override void Dispose(bool disposing)
        {
            // to avoid duplicate releasing of COM references
            if (disposed)
            {
                return;
            }

            // Only an explicit Dispose releases the workbook; with disposing false, only the flag
            // is set and the base class is called.
            if (disposing)
            {
                Microsoft.Office.Interop.Excel.Workbook workbook = Workbook;
                Workbook = null;
                COMInterop.SafeReleaseComObject(workbook);
            }

            disposed = true;

            base.Dispose(disposing);
        }
    }
}
