using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using log4net;
using Microsoft.Office.Interop.PowerPoint;
using Dordalor.Client.Drive.Interop;

namespace Dordalor.Client.InUseNotifications
{
    /// <summary>
    /// Static helpers that locate PowerPoint windows and drive the PowerPoint automation object for
    /// opening files.
    /// </summary>
    internal static class PowerPointHelper
    {
        public const string APPLICATION_PROG_ID = "PowerPoint.Application";

        public const string FILE_EDITING_SERVER_PROG_ID = "MSPowerPoint";

        /// <summary>
        /// Both frame classes are searched, so a change to one must keep the matching search in
        /// GetApplicationWindows.
        /// </summary>
        public const string MAIN_WINDOW_CLASS_2010_UP = "PPTFrameClass";
        public const string MAIN_WINDOW_CLASS_2007 = "PP12FrameClass";

        public const string DOCUMENT_WINDOW_CHILD_CLASS_2007_2010 = "paneClassDC";

        public const string DOCUMENT_WINDOW_CLASS = "mdiClass";

        public const string RIBBON_COMMANBARDOCK_CLASS = "MsoCommandBarDock";
        public const string RIBBON_COMMANBARDOCK_TITLE = "MsoDockTop";

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(PowerPointHelper));

        /// <summary>
        /// Searched by class only, in this order; the first match found is used as the document
        /// pane.
        /// </summary>
        private static readonly string[] documentWindowClasses = new[]
        {
            DOCUMENT_WINDOW_CHILD_CLASS_2007_2010, DOCUMENT_WINDOW_CLASS, 
        };

        /// <summary>
        /// Returns null rather than throwing when no running PowerPoint instance is registered or
        /// it cannot be reached from this session.
        /// </summary>
        public static Microsoft.Office.Interop.PowerPoint.Application GetActiveApplication()
        {
            try
            {
                return (Microsoft.Office.Interop.PowerPoint.Application) Marshal.GetActiveObject(APPLICATION_PROG_ID);
            }
            catch (COMException e)
            {
                log.DebugFormat("Can't get PowerPoint active object: 0x{0:X}", e.ErrorCode);
                // The object was not found
                return null;
            }
            catch (Exception e)
            {
                // Non-COMException errors that still carry a COM error are treated as "not
                // available"; anything else propagates to the caller.
                if (COMInterop.IsComError(e))
                {
                    log.DebugFormat("{0} object is only possible to obtain if UI user has logged in", OfficeAppType.MicrosoftPowerPoint);
                    return null;
                }
                throw;
            }
        }

        public static Microsoft.Office.Interop.PowerPoint.Application CreateApplication()
        {
            // Starts a new PowerPoint process every call; the caller owns the returned object and
            // must release it.
            return (Microsoft.Office.Interop.PowerPoint.Application)Activator.CreateInstance(
                    Type.GetTypeFromProgID(APPLICATION_PROG_ID));
        }

        /// <summary>
        /// Returns all typical PowerPoint application windows, visible or not.
        /// </summary>
        public static IEnumerable<WindowInUse> GetApplicationWindows()
        {
            // Both lists are materialised before concatenation, so each window enumeration runs
            // once and eagerly.
            var oldAppWindows = OfficeHelper.GetApplicationWindows(OfficeAppType.MicrosoftPowerPoint, MAIN_WINDOW_CLASS_2007).ToArray();
            var newAppWindows = OfficeHelper.GetApplicationWindows(OfficeAppType.MicrosoftPowerPoint, MAIN_WINDOW_CLASS_2010_UP).ToArray();
            // Return PowerPoint 2007 then PowerPoint 2010+.
            return oldAppWindows.Concat(newAppWindows);
        }

        /// <summary>
        /// Returns the window in use by specified PowerPoint window handle, else null.  Note that this inner method must
        /// not take any thread context.
        /// </summary>
        /// <param name="topWindowHwnd">PowerPoint top-level window handle (window must be a child of the application main window).</param>
        public static WindowInUse GetWindowinUseByHandle(IntPtr topWindowHwnd)
        {
            // Find a child document window by class and not by title, since the document name can not be specified.
            var docWindowHandle = OfficeHelper.GetWindowByClassNames(topWindowHwnd, documentWindowClasses, false);
            if (IntPtr.Zero == docWindowHandle)
            {
                // PowerPoint app manages internal recycle-bin of app windows.  The App may have seen to only have a 
                // single window that is recycled, available for use each time a document is opened.  Therefore,
                // this method will return null and loose awareness of the open document until it gets a new app window
                // to roost in and present itself.
                return null;
            }
            // MSO commandbar control that is part of the SmartArt tools ribbon group is a child of document pane; 
            // this happens when shape containing SmartArt element is in selected state.
            var ribbonDockHWnd = NativeMethods.FindWindowEx(docWindowHandle, IntPtr.Zero, RIBBON_COMMANBARDOCK_CLASS, null);
            // Try to locate a child icon title bar.
            var docTitleInfoHWnd = NativeMethods.FindWindowEx(docWindowHandle, IntPtr.Zero, RIBBON_COMMANBARDOCK_CLASS, RIBBON_COMMANBARDOCK_TITLE);
            if (IntPtr.Zero != ribbonDockHWnd && ribbonDockHWnd == docTitleInfoHWnd)
            {
                ribbonDockHWnd = NativeMethods.FindWindowEx(docWindowHandle, ribbonDockHWnd, RIBBON_COMMANBARDOCK_CLASS, null);
            }
            // A command bar dock inside the document pane means the SmartArt tools are showing,
            // and that pane is skipped rather than reported.
            if (IntPtr.Zero != ribbonDockHWnd)
            {
                // Not interested in this window.
                return null;
            }
            // When the titled dock exists, its handle replaces the pane handle, so the returned
            // window and process id come from the dock.
            if (IntPtr.Zero != docTitleInfoHWnd)
            {
                docWindowHandle = docTitleInfoHWnd;
            }
            // Get process id.
            uint appProcessId = 0;
            // The process id stays 0 if the handle has already gone away; it is passed on
            // unchecked.
            NativeMethods.GetWindowThreadProcessId(docWindowHandle, out appProcessId);

            return new WindowInUse(OfficeAppType.MicrosoftPowerPoint, docWindowHandle, appProcessId);
        }

        /// <summary>
        /// Returns all typical document windows that are visible.
        /// </summary>
        public static IEnumerable<WindowInUse> GetDocumentWindows()
        {
            // Lazy sequence: window lookups and visibility checks run again on every enumeration.
            var docWindows = GetApplicationWindows()
  		        .Select(appWindow => GetWindowinUseByHandle(appWindow.Handle))
                .Where(documentWindow => documentWindow != null && documentWindow.Handle != IntPtr.Zero
                    && NativeMethods.IsWindowVisible(documentWindow.Handle));
            return docWindows;
        }

        /// <summary>
        /// Finds the editor window handle from a main window handle.
        /// </summary>
        /// <param name="topWindowHandle">Application or document window handle</param>
        /// <returns>Specific file editing window handle or IntPtr.Zero if failed.</returns>
        public static IntPtr GetEditorWindowHandle(IntPtr topWindowHandle)
        {
            var window = GetWindowinUseByHandle(topWindowHandle);
            if (window != null)
            {
                return window.Handle;
            }
            else
            {
                return IntPtr.Zero;
            }
        }

        public static bool OpenFile(string fileName)
        {
            Microsoft.Office.Interop.PowerPoint._Application app = null;
            Presentations documents = null;
            Microsoft.Office.Interop.PowerPoint._Presentation document = null;
            try
            {
                // An already running PowerPoint is reused; only when none is found is a new
                // visible instance started.
                app = GetActiveApplication();
                if (app == null)
                {
                    app = new Microsoft.Office.Interop.PowerPoint.ApplicationClass();
                    app.Visible = Microsoft.Office.Core.MsoTriState.msoTrue;
                }
                documents = app.Presentations;
                // The caller's automation security is saved and restored in the finally block, so
                // the UI setting applies only to this one Open call.
                var security = app.AutomationSecurity;
                try
                {
                    app.AutomationSecurity = Microsoft.Office.Core.MsoAutomationSecurity.msoAutomationSecurityByUI;
                    // Opened read-write, without an untitled copy, and with a visible window.
                    document = documents.Open(
                        fileName,
                        Microsoft.Office.Core.MsoTriState.msoFalse,
                        Microsoft.Office.Core.MsoTriState.msoFalse,
                        Microsoft.Office.Core.MsoTriState.msoTrue
                        );
                }
                finally
                {
                    app.AutomationSecurity = security;
                }

                return true;
            }
            catch (COMException e)
            {
                // Only COM failures return false; other exceptions escape after the finally
                // releases the COM references.
                log.Warn(string.Format(CultureInfo.InvariantCulture, "Failed to invoke for {0} to open {1} - maybe no document is open", OfficeAppType.MicrosoftPowerPoint, fileName), e);
                return false;
            }
            finally
            {
                // Released in reverse order of acquisition; the application reference is released
                // even when it was newly created, leaving it running and visible.
                COMInterop.SafeReleaseComObject(document);
                COMInterop.SafeReleaseComObject(documents);
                COMInterop.SafeReleaseComObject(app);
            }
        }

        public static IntPtr GetRibbonCommandBarDockHandle(IntPtr topLevelAppWindow)
        {
            return NativeMethods.FindWindowEx(topLevelAppWindow, IntPtr.Zero, RIBBON_COMMANBARDOCK_CLASS, RIBBON_COMMANBARDOCK_TITLE);
        }
    }
}
