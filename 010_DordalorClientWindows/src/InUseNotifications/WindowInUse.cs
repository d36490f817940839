/*
 * Identifies one Office window by handle, process id and application type, all fixed at
 * construction. It resolves that handle to the owning application or document COM object.
 * `GetApplication` and `GetDocument` run the lookup on `OfficeHelper.Dispatcher`. The private
 * lookups find the app-specific window object through `OfficeHelper.GetOfficeWindow`, read one
 * property, and release the window object. Any failure is logged and turns into null.
 */
using Dordalor.Client.Windows.Interop;

namespace Dordalor.Client.Windows.InUseNotifications
{
    using System;

    using log4net;

    using Dordalor.Client.InUseNotifications;

    public class WindowInUse
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(WindowInUse));
        private readonly IntPtr handle;
        private readonly uint processId;
        private readonly OfficeAppType appType;

        public IntPtr Handle
        {
            get
            {
                return this.handle;
            }
        }

        public uint ProcessId
        {
            get
            {
                return this.processId;
            }
        }

        public OfficeAppType AppType
        {
            get
            {
                return this.appType;
            }
        }

        /// <summary>
        /// Get Application instance for this window's hWnd
        /// </summary>
        /// <returns>
        /// Application instance in Com
        /// </returns>
        public object GetApplication()
        {
            // The lookup runs on the dispatcher and its result is passed back.
            return OfficeHelper.Dispatcher.InvokeFunc(() => this.GetApplicationInternal());
        }

        /// <summary>
        /// Get Parent Document instance for this window's hWnd
        /// </summary>
        /// <returns>
        /// Document instance in Com
        /// </returns>
        public object GetDocument()
        {
            return OfficeHelper.Dispatcher.InvokeFunc(() => this.GetDocumentInternal());
        }

        public WindowInUse(OfficeAppType appType, IntPtr handle, uint processId)
        {
            this.appType = appType;
            this.handle = handle;
            this.processId = processId;
        }
        
        private object GetApplicationInternal()
        {
            try
            {
                // An app type not listed here falls through to the null return.
                switch (this.appType)
                {
                    case OfficeAppType.Excel:
                        var excelWindow = OfficeHelper.GetOfficeWindow<Microsoft.Office.Interop.Excel.Window>(this.Handle);
                        try
                        {
                            // The window object is released in `finally` after `Application` is
                            // read; the returned application object is not released here.
                            return excelWindow != null ? excelWindow.Application : null;
                        }
                        finally
                        {
                            COMInterop.SafeReleaseComObject(excelWindow);
                        }

                    case OfficeAppType.PowerPoint:
                        var powerPointWindow = OfficeHelper.GetOfficeWindow<Microsoft.Office.Interop.PowerPoint.DocumentWindow>(this.Handle);
                        try
                        {
                            return powerPointWindow != null ? powerPointWindow.Application : null;
                        }
                        finally
                        {
                            COMInterop.SafeReleaseComObject(powerPointWindow);
                        }

                    case OfficeAppType.Word:
                        var wordWindow = OfficeHelper.GetOfficeWindow<Microsoft.Office.Interop.Word.Window>(this.Handle);
                        try
                        {
                            return wordWindow != null ? wordWindow.Application : null;
                        }
                        finally
                        {
                            COMInterop.SafeReleaseComObject(wordWindow);
                        }
                }
            }
            catch (Exception exception)
            {
                // Try to head off errors causing the Office application to be in a NOT RESPONDING state.
                log.Debug(
                    string.Format("Can not get Application object for window HWnd={0}", this.Handle.ToString("x8")),
                    exception);
            }

            // Null for an unmatched app type, a missing window or a caught exception.
            return null;
        }

        private object GetDocumentInternal()
        {
            try
            {
                switch (this.appType)
                {
                    case OfficeAppType.Excel:
                        var excelWindow = OfficeHelper.GetOfficeWindow<Microsoft.Office.Interop.Excel.Window>(this.handle);
                        try
                        {
                            // For Excel, the window's `Parent` is returned as the document object.
                            return excelWindow != null ? excelWindow.Parent : null;
                        }
                        finally
                        {
                            COMInterop.SafeReleaseComObject(excelWindow);
                        }

                    case OfficeAppType.PowerPoint:
                        var powerPointWindow = OfficeHelper.GetOfficeWindow<Microsoft.Office.Interop.PowerPoint.DocumentWindow>(this.handle);
                        try
                        {
                            // For PowerPoint, the window's `Presentation` is returned.
                            return powerPointWindow != null ? powerPointWindow.Presentation : null;
                        }
                        finally
                        {
                            COMInterop.SafeReleaseComObject(powerPointWindow);
                        }

                    case OfficeAppType.Word:
                        var wordWindow = OfficeHelper.GetOfficeWindow<Microsoft.Office.Interop.Word.Window>(this.handle);
                        try
                        {
                            // For Word, the window's `Document` is returned.
                            return wordWindow != null ? wordWindow.Document : null;
                        }
                        finally
                        {
                            COMInterop.SafeReleaseComObject(wordWindow);
                        }
                }
            }
            catch (Exception exception)
            {
                // Try to head off errors causing the Office application to be in a NOT RESPONDING state.
                log.Debug("Can not get Parent document object for window [Handle=" + this.Handle.ToString("x8") + "]", exception);
            }

            return null;
        }
    }
}
