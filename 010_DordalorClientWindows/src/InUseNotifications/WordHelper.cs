/*
 * Finds Microsoft Word's windows and drives it through COM. It attaches to the running Word
 * instance and finds Word's top-level and editor windows by class name, using OfficeHelper and
 * Win32 calls. OpenFile attaches to Word or starts it, opens a file under temporarily changed
 * automation security, then releases the COM references it took. GetDocumentWindows turns the
 * window lookups into WindowInUse records, one for each visible editor window whose process id is
 * known.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using Dordalor.Client.InUseNotifications;
using Dordalor.Client.Windows.Interop;

namespace Dordalor.Client.Windows.InUseNotifications
{
    public static class WordHelper
    {
        public const string MAIN_WINDOW_CLASS = "OpusApp";
        private static readonly string[] documentWindowClasses = { "_WwF", "_WwB", "_WwG" };
        public const string DOCUMENT_WINDOW_CLASS = "_WwG";
        public const string APPLICATION_PROG_ID = "Word.Application";
        public const string FILE_EDITING_SERVER_PROG_ID = "WordDocument";

        public const string RIBBON_COMMANBARDOCK_CLASS = "MsoCommandBarDock";
        public const string RIBBON_COMMANBARDOCK_TITLE = "MsoDockTop";

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(WordHelper));

        /// <summary>
        /// Looks up the instance registered under the Word ProgID. When none can be reached, the
        /// COMException is logged with its hex error code and null is returned, so callers must
        /// check for null.
        /// </summary>
        public static Application GetActiveApplication() /* throws System.Exception */
        {
            try
            {
                return (Application)Marshal.GetActiveObject(APPLICATION_PROG_ID);
            }
            catch (COMException comError)
            {
                log.DebugFormat("Can not access running Word application. ErrorCode={0:X8}", comError.ErrorCode);
                return null;
            }
            catch (Exception e)
            {
                // Other exceptions that COMInterop.IsComError classifies as COM failures also
                // yield null. Any other exception is rethrown to the caller.
                if (COMInterop.IsComError(e))
                {
                    log.DebugFormat("Application is unavailable [AppType={0}]", OfficeAppType.Word);
                    return null;
                }
                throw;
            }
        }

        public static IEnumerable<WindowInUse> GetApplicationWindows()
        {
            return OfficeHelper.GetApplicationWindows(OfficeAppType.Word, MAIN_WINDOW_CLASS);
        }

        public static WindowInUse GetWindowinUseByHandle(IntPtr topWindowHwnd)
        {
            return OfficeHelper.GetWindowInUseByHandle<Window>(
                OfficeAppType.Word, topWindowHwnd, documentWindowClasses, false);
        }

        public static IntPtr GetEditorWindowHandle(IntPtr topWindowHandle)
        {
            return OfficeHelper.GetWindowByClassNames(topWindowHandle, documentWindowClasses, false);
        }

        // -----------------------------------------------------------------------------
        // Open
        // -----------------------------------------------------------------------------

        public static bool OpenFile(string fileName)
        {
            Application applicationObj = null;
            Documents allDocuments = null;
            Document document = null;
            try
            {
                applicationObj = GetActiveApplication();
                // we're fine if there is no active word app
                if (applicationObj == null)
                {
                    //Try to start a new Word instance in create-mode.
                    Guid tagGUid = new Guid("000209FF-0000-0000-C000-000000000046");
                    // No running Word was found, so a new instance is created from the fixed CLSID
                    // and made visible, so the opened document shows on screen.
                    applicationObj =
                        (Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(tagGUid));
                    applicationObj.Visible = true;
                }
                allDocuments = applicationObj.Documents;

                // The current AutomationSecurity is saved and then switched to
                // msoAutomationSecurityByUI for the Open call. The inner finally restores it even
                // when Open throws.
                MsoAutomationSecurity previousSecurityMode = applicationObj.AutomationSecurity;
                try
                {
                    applicationObj.AutomationSecurity = MsoAutomationSecurity.msoAutomationSecurityByUI;
                    // Every optional argument is Type.Missing except the twelfth, OpenAndRepair,
                    // which is set to true.
                    document = allDocuments.Open(fileName, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                        Type.Missing, Type.Missing, true /* OpenAndRepair */, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                }
                finally
                {
                    // Restore previous application security mode after the file is open
                    applicationObj.AutomationSecurity = previousSecurityMode;
                }
                return true;
            }
            catch (COMException e)
            {
                // Only COMException is caught, logged and reported as false. Other exceptions
                // propagate once the finally block has run.
                log.Warn(string.Format("Failed to open file in application [AppType={0}, File=\"{1}\"]", OfficeAppType.Word, fileName), e);
                return false;
            }
            finally
            {
                // Each reference, even one still null after an early failure, goes to
                // SafeReleaseComObject: the document first, then the collection, then the
                // application.
                COMInterop.SafeReleaseComObject(document);
                COMInterop.SafeReleaseComObject(allDocuments);
                COMInterop.SafeReleaseComObject(applicationObj);
            }
        }

        public static IEnumerable<WindowInUse> GetDocumentWindows()
        {
            // The query is lazy, so windows are read only as the caller enumerates. Main windows
            // with no editor child (a zero handle) or with a hidden one are dropped.
            IEnumerable<IntPtr> editorHandles = OfficeHelper.GetApplicationWindows(OfficeAppType.Word, MAIN_WINDOW_CLASS)
                .Select(appWindow => GetEditorWindowHandle(appWindow.Handle))
                .Where(handle => handle != IntPtr.Zero && NativeMethods.IsWindowVisible(handle));
            foreach (IntPtr handle in editorHandles)
            {
                uint processId = 0;
                NativeMethods.GetWindowThreadProcessId(handle, out processId);
                // A process id of 0 means the lookup failed, so that window is skipped.
                if (processId != 0)
                {
                    yield return new WindowInUse(OfficeAppType.Word, handle, processId);
                }
            }
        }

        public static IntPtr GetRibbonCommandBarDockHandle(IntPtr topLevelAppWindow)
        {
            // Returns the first direct child that has both the dock class and the dock title.
            // FindWindowEx returns IntPtr.Zero when there is none.
            return NativeMethods.FindWindowEx(topLevelAppWindow, IntPtr.Zero, RIBBON_COMMANBARDOCK_CLASS, RIBBON_COMMANBARDOCK_TITLE);
        }
    }
}
