/*
 * Static helpers that find Microsoft Word through its running COM object and its native windows.
 * Top-level windows with the main class are found first. Inside each, a child editor window is
 * looked up by any of three class names, and its owning process id is added to build a
 * WindowInUse. OpenFile attaches to a running Word, or starts a visible one, and opens a path in
 * it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using log4net;
using Microsoft.Office.Interop.Word;
using Dordalor.Client.Drive.Interop;
using ApplicationClass = Microsoft.Office.Interop.Word.ApplicationClass;

namespace Dordalor.Client.InUseNotifications
{
    public static class WordHelper
    {
        public const string MAIN_WINDOW_CLASS = "OpusApp";

        public const string DOCUMENT_WINDOW_CLASS = "_WwG";

        public const string APPLICATION_PROG_ID = "Word.Application";

        public const string FILE_EDITING_SERVER_PROG_ID = "WordDocument";

        public const string RIBBON_COMMANBARDOCK_CLASS = "MsoCommandBarDock";
        public const string RIBBON_COMMANBARDOCK_TITLE = "MsoDockTop";

        /// <summary>
        /// These class names are passed together to OfficeHelper for every editor-window search in
        /// this class.
        /// </summary>
        private static readonly string[] documentWindowClasses = new[]
        {
            "_WwF", WordHelper.DOCUMENT_WINDOW_CLASS, "OpusDocWindow",
        };

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(WordHelper));

        public static Microsoft.Office.Interop.Word.Application GetActiveApplication()
        {
            try
            {
                // Looks up an already running Word instance by ProgID; this call does not start
                // Word.
                return (Microsoft.Office.Interop.Word.Application)Marshal.GetActiveObject(APPLICATION_PROG_ID);
            }
            catch (COMException e)
            {
                // A COMException is treated as "Word is not running", and the caller gets null
                // instead of an exception.
                log.DebugFormat("Can't get Word active object: 0x{0:X}", e.ErrorCode);
                // The object was not found
                return null;
            }
            catch (Exception e)
            {
                // Other COM-type failures also give null; any other exception is rethrown.
                if (COMInterop.IsComError(e))
                {
                    log.DebugFormat("{0} object is only possible to obtain if UI user has logged in", OfficeAppType.MicrosoftWord);
                    return null;
                }
                throw;
            }
        }

        /// <summary>
        /// Returns all typical Word application windows, visible or not.
        /// </summary>
        public static IEnumerable<WindowInUse> GetApplicationWindows()
        {
            return OfficeHelper.GetApplicationWindows(OfficeAppType.MicrosoftWord, WordHelper.MAIN_WINDOW_CLASS);
        }

        /// <summary>
        /// Returns the window in use by specified Word window handle, else null.  Note that this inner method must
        /// not take any thread context.
        /// </summary>
        /// <param name="topWindowHwnd">Word top-level window handle (window must be a child of the application main window).</param>
        public static WindowInUse GetWindowinUseByHandle(IntPtr topWindowHwnd)
        {
            return OfficeHelper.GetWindowInUseByHandle<Microsoft.Office.Interop.Word.Window>(OfficeAppType.MicrosoftWord, topWindowHwnd, documentWindowClasses, false);
        }

        /// <summary>
        /// Finds the editor window handle from a main window handle.
        /// </summary>
        /// <param name="topWindowHandle">Application or document window handle</param>
        /// <returns>Specific file editing window handle or IntPtr.Zero if failed.</returns>
        public static IntPtr GetEditorWindowHandle(IntPtr topWindowHandle)
        {
            // Returns the raw child handle or IntPtr.Zero. Unlike GetWindowinUseByHandle, it does
            // not build a WindowInUse.
            return OfficeHelper.GetWindowByClassNames(topWindowHandle, documentWindowClasses, false);
        }

        public static bool OpenFile(string fileName)
        {
            Microsoft.Office.Interop.Word._Application app = null;
            Documents documents = null;
            Document document = null;
            try
            {
                app = GetActiveApplication();
                if (app == null)
                {
                    // No Word is running, so a new instance is created and made visible, which
                    // lets the user see the opened document.
                    app = new Microsoft.Office.Interop.Word.ApplicationClass();
                    app.Visible = true;
                }
                documents = app.Documents;
                object oFilename = fileName;
                object confirmConversions = Type.Missing;
                object readOnly = Type.Missing;
                object addToRecentFiles = Type.Missing;
                object passwordDocument = Type.Missing;
                object passwordTemplate = Type.Missing;
                object revert = Type.Missing;
                object writePasswordDocument = Type.Missing;
                object writePasswordTemplate = Type.Missing;
                object format = Type.Missing;
                object encoding = Type.Missing;
                // Apart from the file name, this is the only argument set: it opens the document
                // visible. All the others use Word's defaults.
                object visible = true;
                object openAndRepair = Type.Missing;
                object documentDirection = Type.Missing;
                object noEncodingDialog = Type.Missing;
                object xmlTransform = Type.Missing;
                // The current security setting is saved so the finally block can restore it even
                // when Open throws.
                var security = app.AutomationSecurity;
                try
                {
                    app.AutomationSecurity = Microsoft.Office.Core.MsoAutomationSecurity.msoAutomationSecurityByUI;
                    document = documents.Open(ref oFilename, ref confirmConversions, ref readOnly, ref addToRecentFiles,
                                           ref passwordDocument, ref passwordTemplate, ref revert,
                                           ref writePasswordDocument, ref writePasswordTemplate, ref format, ref encoding,
                                           ref visible, ref openAndRepair, ref documentDirection, ref noEncodingDialog,
                                           ref xmlTransform);
                }
                finally
                {
                    app.AutomationSecurity = security;
                }

                return true;
            }
            catch (COMException e)
            {
                log.Warn(string.Format(CultureInfo.InvariantCulture, "Failed to invoke for {0} to open {1} - maybe no document is open", OfficeAppType.MicrosoftWord, fileName), e);
                // Only a COMException becomes false; other exceptions propagate after the
                // references are released.
                return false;
            }
            finally
            {
                // Releasing these references does not call Quit, so Word and the opened document
                // stay open.
                COMInterop.SafeReleaseComObject(document);
                COMInterop.SafeReleaseComObject(documents);
                COMInterop.SafeReleaseComObject(app);
            }
        }

        public static IEnumerable<WindowInUse> GetDocumentWindows()
        {
            // The query is lazy and runs each time the result is enumerated. Application windows
            // with no editor child, or whose editor is hidden, are dropped.
            var editorWindows = GetApplicationWindows()
  		        .Select(appWindow => GetEditorWindowHandle(appWindow.Handle))
                .Where(handle => handle != IntPtr.Zero && NativeMethods.IsWindowVisible(handle));
            foreach (var docHwnd in editorWindows)
            {
                uint processId = 0;
                NativeMethods.GetWindowThreadProcessId(docHwnd, out processId);
                // A zero process id means the lookup found no owner, for example if the window
                // closed after the visibility check, so no entry is produced.
                if (processId != 0)
                {
                    yield return new WindowInUse(OfficeAppType.MicrosoftWord, docHwnd, processId);
                }
            }
        }

        public static IntPtr GetRibbonCommandBarDockHandle(IntPtr topLevelAppWindow)
        {
            // Only direct children with both this class and this title match; IntPtr.Zero means
            // none was found.
            return NativeMethods.FindWindowEx(topLevelAppWindow, IntPtr.Zero, RIBBON_COMMANBARDOCK_CLASS, RIBBON_COMMANBARDOCK_TITLE);
        }
    }
}
