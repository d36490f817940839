/*
 * Tracks one Excel workbook through its COM object. It reads the workbook's full name and saved
 * flag on the Office dispatcher. It subscribes to sheet events so that edits, recalculation, new
 * sheets and sheet switches raise OnStateChanged, and it can close the workbook or save it under a
 * new name. Failed reads are logged and turned into false or null instead of exceptions, since the
 * Excel process may already have quit. Once Dispose has cleared the workbook, reads return false
 * or null and event hooking does nothing.
 */
using System;
using log4net;
using Dordalor.Client.Drive.Interop;
using Excel=Microsoft.Office.Interop.Excel;

namespace Dordalor.Client.InUseNotifications
{
    internal sealed class ExcelDocumentStateTracker : OfficeDocumentStateTracker
    {
        #region Fields

        private static readonly ILog log = LogManager.GetLogger(typeof(ExcelDocumentStateTracker));
        /// <summary>
        /// Guards Dispose so that the workbook is released and base.Dispose is called only once.
        /// </summary>
        private bool disposed;

        #endregion

        #region Constructors

        public ExcelDocumentStateTracker(
            WindowInUse documentWindow,
            IntPtr nameChangeWindowHandle,
            Excel.Workbook workbook) : base(documentWindow, nameChangeWindowHandle)
        {
            if (workbook == null)
            {
                throw new ArgumentNullException(nameof(workbook));
            }

            Workbook = workbook;
            // Filename is filled at construction. If Excel cannot answer, RefreshFilename returns
            // false and the constructor still succeeds.
            RefreshFilename();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Only FileClose, when it closes the last window, and Dispose set this to null. Readers
        /// copy it into a local before the null check, so the value tested is the one the
        /// dispatcher lambda uses.
        /// </summary>
        public Excel.Workbook Workbook { get; private set; }

        #endregion

        #region Methods

        public override bool RefreshFilename()
        {
            Excel.Workbook wb = Workbook;
            if (wb != null)
            {
                try
                {
                    // The lambda runs through the Office dispatcher and its result is handed back.
                    // Any failure lands in the catch and leaves Filename unchanged.
                    Filename = OfficeHelper.Dispatcher.InvokeFunc(() => wb.FullName);
                    return true;
                }
                catch (Exception ex)
                {
                    log.Debug("Could not refresh Filename value. The application may have already quit.", ex);
                }
            }

            return false;
        }

        /// <summary>
        /// This has three states: true when saved, false when there are unsaved changes, and null
        /// when there is no workbook or Excel cannot be reached.
        /// </summary>
        public override bool? IsDocumentSaved
        {
            get
            {
                Excel.Workbook wb = Workbook;
                if (wb != null)
                {
                    try
                    {
                        return OfficeHelper.Dispatcher.InvokeFunc(() => wb.Saved);
                    }
                    catch (Exception ex)
                    {
                        log.Debug("Could not refresh Saved property. The application may have already quit.", ex);
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Close(false, ...) discards unsaved changes without prompting. With closeAppIfNoOpenFiles
        /// set, Excel is also quit once no windows remain.
        /// </summary>
        public override void FileClose(bool closeAppIfNoOpenFiles = false)
        {
            if (closeAppIfNoOpenFiles)
            {
                Excel._Application app = null;
                Excel.Windows windows = null;

                try
                {
                    // Application and Windows are taken before Close, so that the count afterwards
                    // can be read from Excel's window collection.
                    app = Workbook.Application;
                    windows = app.Windows;

                    Workbook.Close(false, Type.Missing, Type.Missing);

                    // Zero windows after Close means this was the last workbook window. For
                    // example, with two workbooks open, closing one leaves Count at 1 and Excel
                    // keeps running.
                    if (windows.Count == 0)
                    {
                        // We're closing the last Excel window. Since we're doing a batch
                        // edit, we want to close the app as well.

                        COMInterop.SafeReleaseComObject(Workbook);
                        // With Workbook cleared, IsDocumentSaved, RefreshFilename and the event
                        // hooks see null and leave the released object alone.
                        Workbook = null;
                        COMInterop.SafeReleaseComObject(windows);
                        // The finally block then receives null instead of the collection that was
                        // already released.
                        windows = null;

                        try
                        {
                            log.Debug($"Closing {DocumentWindow.AppType} application...");
                            // A failing Quit is only logged. The finally block still releases the
                            // app reference.
                            app.Quit();
                        }
                        catch (Exception ex)
                        {
                            log.Warn($"Could not close {DocumentWindow.AppType} with process ID {DocumentWindow.ProcessId} due to exception.", ex);
                        }
                    }
                }
                finally
                {
                    // This runs on every path, including when Close throws, and releases the COM
                    // references taken above.
                    COMInterop.SafeReleaseComObject(windows);
                    COMInterop.SafeReleaseComObject(app);
                }
            }
            else
            {
                Workbook.Close(false, Type.Missing, Type.Missing);
            }
        }

        public override void FileSaveAs(string fullFilename)
        {
            // Saves under the new name with the access mode unchanged. The other arguments are
            // passed as Type.Missing.
            Workbook.SaveAs(
                fullFilename, Type.Missing, Type.Missing,
                Type.Missing, Type.Missing, Type.Missing,
                Excel.XlSaveAsAccessMode.xlNoChange);
        }

        /// <summary>
        /// Hooks the workbook's sheet events on the Office dispatcher, so each change of the
        /// workbook raises StateChanged.
        /// </summary>
        protected override void ConnectEventsInternal()
        {
            // Without a workbook nothing is hooked, and eventsConnected is left as it was.
            Excel.Workbook wb = Workbook;
            if (wb == null)
            {
                return;
            }

            // The four handlers are attached on the Office dispatcher, like every other workbook
            // access in this class.
            OfficeHelper.Dispatcher.InvokeAction(() =>
            {
                wb.SheetChange += WorkbookSheetChange;
                wb.SheetCalculate += WorkbookSheetCalculate;
                wb.NewSheet += WorkbookNewSheet;
                wb.SheetActivate += WorkbookSheetActivate;
            });
            // This base-class flag is set only after all four handlers have been attached without
            // an exception.
            eventsConnected = true;
        }

        protected override void DisconnectEventsInternal()
        {
            Excel.Workbook wb = Workbook;
            // Without the workbook (disposed) there is nothing left to unhook.
            if (wb != null)
            {
                try
                {
                    OfficeHelper.Dispatcher.InvokeAction(() =>
                    {
                        wb.SheetChange -= WorkbookSheetChange;
                        wb.SheetCalculate -= WorkbookSheetCalculate;
                        wb.NewSheet -= WorkbookNewSheet;
                        wb.SheetActivate -= WorkbookSheetActivate;
                    });
                }
                catch (Exception ex)
                {
                    log.Debug("Could not disconnect workbook events. The application may have already quit.", ex);
                }
            }

            // The flag is cleared even when unhooking threw, so afterwards the base sees events as
            // disconnected.
            eventsConnected = false;
        }

        private void LogWorkbookEvent(string officeEventName)
        {
        }

        /// <summary>
        /// Releases the sheet and range COM objects Excel passes in, since the handler keeps
        /// neither, and then raises OnStateChanged.
        /// </summary>
        private void WorkbookSheetChange(object sheet, Excel.Range target)
        {
            LogWorkbookEvent("SheetChange");

            COMInterop.SafeReleaseComObject(sheet);
            COMInterop.SafeReleaseComObject(target);

            OnStateChanged();
        }

        /// <summary>
        /// Recalculation also counts as a state change. Like the other handlers, it first releases
        /// the sheet it was given.
        /// </summary>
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
        /// Searches the children of the app's main window for the Excel ribbon dock, using
        /// ExcelHelper.
        /// </summary>
        protected override IntPtr GetRibbonCommandBarDockHandle()
        {
            return ExcelHelper.GetRibbonCommandBarDockHandle(AppMainWindowHandle);
        }

        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            // Workbook is cleared before the object is released, so no member reaches it once it
            // has been freed.
            if (disposing)
            {
                // Release managed resources.

                Excel.Workbook wb = Workbook;
                Workbook = null;
                COMInterop.SafeReleaseComObject(wb);
            }

            // Release unmanaged resources.

            disposed = true;
            // The base is called whether or not disposing is true, after the local flag is set.
            base.Dispose(disposing);
        }

        #endregion
    }
}
