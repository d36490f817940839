using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using log4net;
using Microsoft.Office.Interop.Excel;
using Application = Microsoft.Office.Interop.Excel.Application;
using Window = Microsoft.Office.Interop.Excel.Window;
using Dordalor.Client.InUseNotifications;
using Dordalor.Client.Windows.Interop;

namespace Dordalor.Client.Windows.InUseNotifications
{
    internal static class ExcelHelper
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ExcelHelper));

        #region Constants
        public const string MAIN_WINDOW_CLASS = "XLMAIN";
        public const string DESK_WINDOW_CLASS = "XLDESK";
        public const string DOCUMENT_WINDOW_CLASS = "EXCEL7";
        public const string APPLICATION_PROG_ID = "Excel.Application";
        public const string FILE_EDITING_SERVER_PROG_ID = "ExcelWorksheet";
        public const string RIBBON_COMMANBARDOCK_CLASS = "EXCEL2";

        private static readonly string[] documentWindowClasses = { DESK_WINDOW_CLASS, DOCUMENT_WINDOW_CLASS };
        #endregion

        #region Members

        /// <summary>
        /// Returns null instead of throwing when no running Excel is registered or a COM error
        /// occurs. Other exceptions are rethrown.
        /// </summary>
        public static Microsoft.Office.Interop.Excel.Application GetActiveApplication()
        {
            try
            {
                return (Microsoft.Office.Interop.Excel.Application)Marshal.GetActiveObject(APPLICATION_PROG_ID);
            }
            catch (COMException ex)
            {
                log.DebugFormat("Can not access running Excel application. ErrorCode={0:X8}", ex.ErrorCode);
                return null;
            }
            catch (Exception ex)
            {
                if (COMInterop.IsComError(ex))
                {
                    log.DebugFormat("Application is unavailable [AppType={0}]", OfficeAppType.Excel);
                    return null;
                }

                throw;
            }
        }

        /// <summary>
        /// Late-bound access to Parent, so any sheet type works. Returns null when the parent is
        /// not a Workbook.
        /// </summary>
        public static Workbook GetParentWorkbook(object sheet)
        {
            return sheet.GetType().InvokeMember("Parent", BindingFlags.GetProperty, null, sheet, null) as Workbook;
        }

        public static WindowInUse GetWindowinUseByHandle(IntPtr topWindowHwnd)
        {
            const bool returnFirstFoundWindow = false;
            return OfficeHelper.GetWindowInUseByHandle<Window>(OfficeAppType.Excel, topWindowHwnd, documentWindowClasses, returnFirstFoundWindow);
        }

        /// <summary>
        /// The function gets window handle of excel edit box main window.
        /// In Excel there might be several windows suitable with nested controls. Base and nested controls are determined by documentWindowClasses order.
        /// In case of Workbooks tabs there are nested windows too, but this is ignored.
        /// </summary>
        /// <param name="topWindowHandle">Top Excel window</param>
        public static IntPtr GetEditorWindowHandle(IntPtr topWindowHandle)
        {
            return OfficeHelper.GetWindowByClassNames(topWindowHandle, documentWindowClasses, /*returnFirstFoundWindow: */ false);
        }

        /// <summary>
        /// Opens in the running Excel, or in a new visible instance if none is running. Returns
        /// false only on a COMException.
        /// </summary>
        public static bool OpenFile(String fileName)
        {
            Application app = null;
            Workbooks workbooks = null;
            Workbook wb = null;
            try
            {
                app = GetActiveApplication();
                if (app == null)
                {
                    // Getting type from GUID:
                    // http://msdn.microsoft.com/en-us/library/ee692930.aspx
                    app = (Application)Activator.CreateInstance(
                        Marshal.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
                    app.Visible = true;
                }

                workbooks = app.Workbooks;

                // Ignore any macroses in opening file
                var originalAutomationSecurity = app.AutomationSecurity;
                try
                {
                    app.AutomationSecurity = Microsoft.Office.Core.MsoAutomationSecurity.msoAutomationSecurityByUI;
                    // The third argument opens the file writable, and the read-only recommendation
                    // is ignored.
                    wb = workbooks.Open(fileName,
                        Type.Missing,
                        false,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        /*IgnoreReadOnlyRecommended*/ true,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        XlCorruptLoad.xlNormalLoad);
                }
                finally
                {
                    app.AutomationSecurity = originalAutomationSecurity;
                }
                return true;
            }
            catch (COMException ex)
            {
                log.Warn(String.Format("Failed to open file in application [AppType={0}, File=\"{1}\"]", OfficeAppType.Excel, fileName), ex);
                return false;
            }
            finally
            {
                // Only the COM references are released; the opened workbook itself stays open in
                // Excel.
                COMInterop.SafeReleaseComObject(wb);
                COMInterop.SafeReleaseComObject(workbooks);
                COMInterop.SafeReleaseComObject(app);
            }
        }

        /// <summary>
        /// Lazily yields visible document windows under each Excel main window's desk window.
        /// </summary>
        public static IEnumerable<WindowInUse> GetDocumentWindows()
        {
            var deskWindows = OfficeHelper.GetApplicationWindows(OfficeAppType.Excel, MAIN_WINDOW_CLASS)
                .Select(appWindow => NativeMethods.FindWindowEx(appWindow.Handle, IntPtr.Zero, DESK_WINDOW_CLASS, null))
                .Where(handle => handle != IntPtr.Zero);

            foreach (var deskWindow in deskWindows)
            {
                var documentWindows = OfficeHelper.EnumerateChildWindows(deskWindow, OfficeAppType.Excel, DOCUMENT_WINDOW_CLASS)
                    .Where(docWindow => docWindow != null && NativeMethods.IsWindowVisible(docWindow.Handle));

                foreach (var docWindow in documentWindows)
                {
                    yield return docWindow;
                }
            }
        }

        /// <summary>
        /// Walks the sibling windows of the dock class and returns the first one that hosts the
        /// Ribbon command bar. Returns zero if none does.
        /// </summary>
        public static IntPtr GetRibbonCommandBarDockHandle(IntPtr topLevelAppWindow)
        {
            var prevChildHandle = IntPtr.Zero;
            IntPtr childHandle;
            do
            {
                childHandle = NativeMethods.FindWindowEx(topLevelAppWindow, prevChildHandle, RIBBON_COMMANBARDOCK_CLASS, null);
                prevChildHandle = childHandle;

                if (childHandle != IntPtr.Zero && 
                    NativeMethods.FindWindowEx(childHandle, IntPtr.Zero, "MsoCommandBar", "Ribbon") != IntPtr.Zero)
                {
                    return childHandle;
                }
            } while (childHandle != IntPtr.Zero);

            return IntPtr.Zero;
        }

        /// <summary>
        /// Returns true if workbook is embedded to other host app.
        /// This is achieved by trying to get IOleClientSite interface.
        /// If the workbook is embedded, IOleClientSite interface is returned by host app.
        /// It is ugly, but unfortunatly, Excel does not have another ways to get such information.
        /// Note: MSDN says that embedded workbooks do not have "Path" we use this as additional indicator to make checking faster.
        ///       Just embedded workbooks, that are not found either on disk or in WebDAV folder. All files on disk have "Path".
        ///       All files on excel check WebDAV have "Path", even the ones that NOT are in WebDAV folder.
        /// For details see also:
        /// - http://blogs.msdn.com/b/excel/archive/2013/07/12/send-problems-caused-by-potential-embedded-excel-files.aspx
        /// </summary>
        public static bool IsEmbedded(this Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            if (workbook == null)
            {
                throw new ArgumentNullException("workbook");
            }

            // Workbook.Path property returns empty string: for new not saved workbook (untitled document);
            // or saved workbook that is embedded to another object (e.g. Word document).
            if (!string.IsNullOrEmpty(workbook.Path))
            {
                return false;
            }

            // any COM object can be passed into IOleObject interface
            var oleObject = workbook as IOleObject;

            // Access object may fail on workbook without path as well, embedding workbooks to Word and Excel.
            if (oleObject == null)
            {
                return false;
            }

            IOleClientSite clientSite = null;

            try
            {
                // Getting client site. For an embedded workbook it will not be null.
                oleObject.GetClientSite(ref clientSite);
                return (clientSite != null);
            }
            catch (Exception ex)
            {
                // Any failure is treated as not embedded, so such a workbook still gets tracked.
                log.Debug("Error on detecting embedded worksheet", ex);
                return false;
            }
            finally
            {
                COMInterop.SafeReleaseComObject(clientSite);
            }
        }
        #endregion
    }
}
