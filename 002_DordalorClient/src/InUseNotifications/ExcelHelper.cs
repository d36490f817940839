using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using log4net;
using Dordalor.Client.Drive.Interop;
using Dordalor.Client.Properties;
using Excel = Microsoft.Office.Interop.Excel;

namespace Dordalor.Client.InUseNotifications
{
    /// <summary>
    /// Excel-specific window class names and COM helpers used by in-use tracking.
    /// </summary>
    internal static class ExcelHelper
    {
        #region Constants

        public const string MAIN_WINDOW_CLASS = "XLMAIN";
        public const string DESK_WINDOW_CLASS = "XLDESK";
        public const string DOCUMENT_WINDOW_CLASS = "EXCEL7";
        public const string APPLICATION_PROG_ID = "Excel.Application";
        public const string FILE_EDITING_SERVER_PROG_ID = "ExcelWorksheet";
        public const string RIBBON_COMMANBARDOCK_CLASS = "EXCEL2";

        #endregion

        #region Fields

        private static readonly ILog log = LogManager.GetLogger(typeof(ExcelHelper));
        /// <summary>
        /// Editor windows can be either the desk window class or the document window class, so both
        /// are searched.
        /// </summary>
        private static readonly string[] documentWindowClasses = { ExcelHelper.DESK_WINDOW_CLASS, ExcelHelper.DOCUMENT_WINDOW_CLASS };

        #endregion

        #region Methods

        public static Excel.Application GetActiveApplication()
        {
            try
            {
                // Attaches only to an Excel instance that is already running. A COM failure here
                // is treated as Excel not running and gives null.
                return (Excel.Application)Marshal.GetActiveObject("Excel.Application");
            }
            catch (COMException comEx)
            {
                log.DebugFormat("The Excel process is not running, so it is assumed not to have any open files. The exception was: {0}", comEx.ErrorCode);
                return null;
            }
            catch (Exception ex)
            {
                if (COMInterop.IsComError(ex))
                {
                    log.DebugFormat("The {0} process is not running, so it is assumed not to have any open files.", OfficeAppType.MicrosoftExcel);
                    return null;
                }

                throw;
            }
        }

        public static Excel.Workbook GetParentWorkbook(object sheet)
        {
            // Late-bound access to Parent lets any sheet object work; the result is null if Parent
            // is not a Workbook.
            return sheet.GetType().InvokeMember("Parent",
                System.Reflection.BindingFlags.GetProperty, null, sheet, null) as Excel.Workbook;
        }

        public static WindowInUse GetWindowinUseByHandle(IntPtr topWindowHwnd)
        {
            var windowInUse = OfficeHelper.GetWindowInUseByHandle<Excel.Window>(
                OfficeAppType.MicrosoftExcel,
                topWindowHwnd,
                documentWindowClasses);

            return windowInUse;
        }

        public static IntPtr GetEditorWindowHandle(IntPtr topWindowHandle)
        {
            return OfficeHelper.GetWindowByClassNames(topWindowHandle, documentWindowClasses);
        }

        /// <summary>
        /// Opens the specified file with Excel. Excel may need to be started.
        /// </summary>
        /// <param name="fileName">The name of the file to open.</param>
        /// <returns>True if the file was successfully opened; otherwise False.</returns>
        public static bool OpenFile(string fileName)
        {
            Excel._Application app = null;
            Excel.Workbooks workbooks = null;
            Excel._Workbook workbook = null;

            try
            {
                app = GetActiveApplication();
                if (app == null)
                {
                    // A newly started Excel is made visible so the user can see the opened file.
                    app = new Excel.ApplicationClass();
                    app.Visible = true;
                }

                workbooks = app.Workbooks;

                // Use the security setting from the UI in case it's a macro enabled file.
                var currentSecurity = app.AutomationSecurity;
                try
                {
                    // Macro security is switched to the UI setting only while the file opens, and
                    // the finally block always restores it.
                    app.AutomationSecurity = Microsoft.Office.Core.MsoAutomationSecurity.msoAutomationSecurityByUI;

                    //WARNING - don't use LocalDispatcher.InvokeAction as that has deadlocked in the past
                    workbook = workbooks.Open(
                        Filename: fileName,
                        ReadOnly: false,
                        IgnoreReadOnlyRecommended: true,
                        CorruptLoad: Excel.XlCorruptLoad.xlNormalLoad);
                }
                finally
                {
                    app.AutomationSecurity = currentSecurity;
                }

                // Only COM errors turn into false; other exceptions still propagate, but the
                // finally block releases the COM objects in both cases.
                return true;
            }
            catch (COMException ex)
            {
                log.Warn($"The specified file: {fileName} in app {OfficeAppType.MicrosoftExcel} was unable to be opened, due to an error.", ex);
                return false;
            }
            finally
            {
                // References are released in reverse order of acquisition, and the app is released
                // last.
                COMInterop.SafeReleaseComObject(workbook);
                COMInterop.SafeReleaseComObject(workbooks);
                COMInterop.SafeReleaseComObject(app);
            }
        }

        public static IEnumerable<WindowInUse> GetDocumentWindows()
        {
            // Only application windows that contain a desk child are searched, and a zero handle
            // means none was found.
            var workbookWindowHwnds = OfficeHelper
                .GetApplicationWindows(OfficeAppType.MicrosoftExcel, ExcelHelper.MAIN_WINDOW_CLASS)
                .Select(appWindow => Dordalor.Client.Drive.Interop.NativeMethods.FindWindowEx(
                    appWindow.Handle,
                    IntPtr.Zero,
                    ExcelHelper.DESK_WINDOW_CLASS,
                    null))
                .Where(handle => handle != IntPtr.Zero);

            foreach (var deskWindowHwnd in workbookWindowHwnds)
            {
                var workbookWindows = OfficeHelper.EnumerateChildWindows(
                        deskWindowHwnd,
                        OfficeAppType.MicrosoftExcel,
                        ExcelHelper.DOCUMENT_WINDOW_CLASS)
                    .Where(docWindow => docWindow != null
                                        && Dordalor.Client.Drive.Interop.NativeMethods.IsWindowVisible(docWindow.Handle));

                // Only visible document windows are yielded; hidden workbooks are skipped.
                foreach (var documentWindow in workbookWindows)
                {
                    yield return documentWindow;
                }
            }
        }

        public static IntPtr GetRibbonCommandBarDockHandle(IntPtr topLevelAppWindow)
        {
            IntPtr currentPtr = IntPtr.Zero;
            IntPtr commandbarDockWindow;
            IntPtr resultPtr;

            // It's possible for there to be more than one command bar dock window. To make sure we get the
            // right one loop through them until we find the one that has the necessary ribbon control as a child.
            do
            {
                // Passing the previous match as the child-after argument moves on to the next
                // sibling of the dock class, and a zero result ends the loop.
                commandbarDockWindow = Dordalor.Client.Drive.Interop.NativeMethods.FindWindowEx(
                    topLevelAppWindow, 
                    currentPtr, 
                    ExcelHelper.RIBBON_COMMANBARDOCK_CLASS,
                    null);
                
                // Remember where we found the command bar dock class, just in case we have to continue searching
                // for a good one after we search its children.
                currentPtr = commandbarDockWindow;      
                
                if (commandbarDockWindow != IntPtr.Zero)
                {
                    resultPtr = Dordalor.Client.Drive.Interop.NativeMethods.FindWindowEx(
                        commandbarDockWindow, 
                        IntPtr.Zero,
                        OfficeHelper.OFFICE_COMMANDBAR_CLASS,
                        OfficeHelper.OFFICE_RIBBON_COMMANDBAR_TITLE);

                    // The first dock that holds the named ribbon control wins, and zero is
                    // returned if none does.
                    if (resultPtr != IntPtr.Zero)
                    {
                        return commandbarDockWindow;
                    }
                }
            } while (commandbarDockWindow != IntPtr.Zero);

            return IntPtr.Zero;
        }

        /// <summary>
        /// Determines whether this Excel workbook is associated with an OLE container rather
        /// than having its own Excel host window.
        /// </summary>
        /// <param name="workbook">The workbook object.</param>
        /// <returns><c>true</c> if the workbook is embedded; otherwise <c>false</c>.</returns>
        /// <exception cref="System.ArgumentNullException">workbook</exception>
        public static bool IsEmbedded(this Excel.Workbook workbook)
        {
            if (workbook == null)
            {
                throw new ArgumentNullException(nameof(workbook));
            }

            // A saved workbook has a path, so it counts as not embedded without any OLE query.
            if (!string.IsNullOrEmpty(workbook.Path))
            {
                // An embedded workbook doesn't have a path.
                return false;
            }

            var oleObject = workbook as IOleObject;
            if (oleObject == null)
            {
                // If this isn't an OLE object we can assume its not embedded.
                return false;
            }

            IOleClientSite clientSite = null;
            try
            {
                // If there is no client site, its not embedded.
                oleObject.GetClientSite(ref clientSite);
                // A workbook counts as embedded only when an OLE client site exists; an error
                // while asking gives false.
                return clientSite != null;
            }
            catch (Exception ex)
            {
                log.Debug("Could not determine whether workbook is embedded.", ex);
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
