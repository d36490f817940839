/*
 * Static helpers for finding a running PowerPoint through COM and locating its windows by Win32
 * class name. They also open a file in PowerPoint and find the ribbon dock. `GetDocumentWindows`
 * chains the others: `GetApplicationWindows` collects main windows of both frame classes, and
 * `GetWindowinUseByHandle` maps each to its document window. Entries that are null, have a zero
 * handle or are invisible are then dropped. `OpenFile` reuses a running instance, or starts a
 * visible one, and releases every COM reference it takes.
 */
namespace Dordalor.Client.Windows.InUseNotifications
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;

    using log4net;

    using Dordalor.Client.InUseNotifications;
    using Dordalor.Client.Windows.Interop;

    internal static class PowerPointHelper
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(PowerPointHelper));

        /// <summary>
        /// PowerPoint Application Prog ID
        /// </summary>
        public const string APPLICATION_PROG_ID = "PowerPoint.Application";

        /// <summary>
        /// Constants for the PowerPoint program id and for the Win32 class names and title used in
        /// window searches.
        /// </summary>
        public const string FILE_EDITING_SERVER_PROG_ID = "MSPowerPoint";

        public const string MAIN_WINDOW_CLASS_2010_UP = "PPTFrameClass";

        public const string MAIN_WINDOW_CLASS_2007 = "PP12FrameClass";

        public const string DOCUMENT_WINDOW_CHILD_CLASS_2007_2010 = "paneClassDC";

        public const string DOCUMENT_WINDOW_CLASS = "mdiClass";

        public const string RIBBON_COMMANBARDOCK_CLASS = "MsoCommandBarDock";

        public const string RIBBON_COMMANBARDOCK_TITLE = "MsoDockTop";

        /// <summary>
        /// Class names tried when looking for the document window under a main window.
        /// </summary>
        private static readonly string[] documentWindowClasses = new string[]
                                                                     {
                                                                         "MDIClient",
                                                                         DOCUMENT_WINDOW_CLASS
                                                                     };

        /// <summary>
        /// Returns an active application instance or NULL if application is not loaded.
        /// </summary>
        /// <returns>
        /// Microsoft.Office.Interop.PowerPoint.Application instance.
        /// </returns>
        public static Microsoft.Office.Interop.PowerPoint.Application GetActiveApplication()
        {
            try
            {
                // Fetches a running instance from the Running Object Table by ProgID.
                return (Microsoft.Office.Interop.PowerPoint.Application)Marshal.GetActiveObject(APPLICATION_PROG_ID);
            }
            catch (COMException e)
            {
                // Either the Application is not registered or it is opened in different user account
                log.DebugFormat("Can not access running PowerPoint application. ErrorCode={0:X8}", e.ErrorCode);
                // A COM failure means no reachable instance, so null is returned rather than
                // throwing.
                return null;
            }
            catch (Exception exception)
            {
                // Other exceptions also give null when `COMInterop.IsComError` classes them as COM
                // errors; any other exception is rethrown.
                if (COMInterop.IsComError(exception))
                {
                    log.DebugFormat("Application is unavailable [AppType={0}]", OfficeAppType.PowerPoint);
                    return null;
                }

                throw;
            }
        }

        public static Microsoft.Office.Interop.PowerPoint.Application CreateApplication()
        {
            // Starts a new instance by ProgID without making it visible, unlike `OpenFile`.
            return (Microsoft.Office.Interop.PowerPoint.Application)Activator.CreateInstance(Type.GetTypeFromProgID(APPLICATION_PROG_ID));
        }

        public static IEnumerable<WindowInUse> GetApplicationWindows()
        {
            WindowInUse[] mainWindows =
                OfficeHelper.GetApplicationWindows(OfficeAppType.PowerPoint, MAIN_WINDOW_CLASS_2010_UP).ToArray();

            // Both frame classes are searched, and the 2010-and-later windows come first in the
            // result.
            WindowInUse[] mainwindows2007 = OfficeHelper.GetApplicationWindows(OfficeAppType.PowerPoint, MAIN_WINDOW_CLASS_2007).ToArray();

            return mainWindows.Concat(mainwindows2007);
        }

        public static WindowInUse GetWindowinUseByHandle(IntPtr topWindowHwnd)
        {
            // Zero when neither class is found, giving null below.
            var wndHandle = OfficeHelper.GetWindowByClassNames(topWindowHwnd, documentWindowClasses, false);

            if (IntPtr.Zero == wndHandle)
            {
                return null;
            }

            // A child of this class marks the presenter tools window, which is not a document
            // window.
            var presenterTools = NativeMethods.FindWindowEx(wndHandle, IntPtr.Zero, "OPH Previewer Parent Window", null);

            if (IntPtr.Zero != presenterTools)
            {
                // this is the presenter tools window, not our document window.
                return null;
            }

            // Prefers the "Slide" editing pane when present; otherwise the container window found
            // above is used.
            var editingWnd = NativeMethods.FindWindowEx(wndHandle, IntPtr.Zero, DOCUMENT_WINDOW_CHILD_CLASS_2007_2010, "Slide");
            if (IntPtr.Zero != editingWnd)
            {
                wndHandle = editingWnd;
            }

            uint procId = 0;
            // The process id is read from the handle that is actually returned.
            NativeMethods.GetWindowThreadProcessId(wndHandle, out procId);

            return new WindowInUse(OfficeAppType.PowerPoint, wndHandle, procId);
        }

        public static IEnumerable<WindowInUse> GetDocumentWindows()
        {
            // Maps every main window to its document window and drops null, zero-handle or
            // invisible results.
            return GetApplicationWindows().Select(appWindow => GetWindowinUseByHandle(appWindow.Handle))
                .Where(
                    documentWindow =>
                    documentWindow != null && documentWindow.Handle != IntPtr.Zero
                    && NativeMethods.IsWindowVisible(documentWindow.Handle));
        }

        /// <summary>
        /// Returns a PowerPoint document window handle
        /// </summary>
        public static IntPtr GetEditorWindowHandle(IntPtr topWindowHandle)
        {
            // Returns `IntPtr.Zero` when no document window is found.
            WindowInUse documentWindow = GetWindowinUseByHandle(topWindowHandle);

            if (documentWindow != null)
            {
                return documentWindow.Handle;
            }

            return IntPtr.Zero;
        }

        public static bool OpenFile(string fileName)
        {
            Microsoft.Office.Interop.PowerPoint.Application powerPointApp = null;
            Microsoft.Office.Interop.PowerPoint.Presentations presentations = null;
            Microsoft.Office.Interop.PowerPoint.Presentation presentation = null;

            try
            {
                // Reuses a running instance when `GetActiveApplication` finds one.
                powerPointApp = PowerPointHelper.GetActiveApplication();

                if (powerPointApp == null)
                {
                    // With none running, an instance is created from the class id in `className`
                    // and made visible.
                    var className = "91493441-5A91-11CF-8700-00AA0060263B";
                    var type = System.Runtime.InteropServices.Marshal.GetTypeFromCLSID(new Guid(className));
                    powerPointApp =
                        (Microsoft.Office.Interop.PowerPoint.Application)System.Activator.CreateInstance(
                            type);
                    powerPointApp.Visible = Microsoft.Office.Core.MsoTriState.msoTrue;
                }

                presentations = powerPointApp.Presentations;

                // The current security setting is saved, switched to by-UI for `Open`, and
                // restored in `finally` even when `Open` throws.
                var beforeAutomationSecurity = powerPointApp.AutomationSecurity;

                try
                {
                    powerPointApp.AutomationSecurity = Microsoft.Office.Core.MsoAutomationSecurity.msoAutomationSecurityByUI;

                    presentation = presentations.Open(fileName);
                }
                finally
                {
                    powerPointApp.AutomationSecurity = beforeAutomationSecurity;
                }

                // Returns true once `Open` returns; the opened presentation is only released, not
                // kept.
                return true;
            }
            catch (COMException ex)
            {
                // Only a `COMException` gives false; other exceptions propagate after the
                // `finally` releases the references.
                log.Warn(string.Format("Failed to open file in application [AppType={0}, File=\"{1}\"]", OfficeAppType.PowerPoint, fileName), ex);

                return false;
            }
            finally
            {
                COMInterop.SafeReleaseComObject(presentation);
                COMInterop.SafeReleaseComObject(presentations);
                COMInterop.SafeReleaseComObject(powerPointApp);
            }
        }

        public static IntPtr GetRibbonCommandBarDockHandle(IntPtr topLevelAppWindow)
        {
            // `FindWindowEx` gives `IntPtr.Zero` when no child with this class and title exists.
            var handle = NativeMethods.FindWindowEx(topLevelAppWindow, IntPtr.Zero, RIBBON_COMMANBARDOCK_CLASS, RIBBON_COMMANBARDOCK_TITLE);

            return handle;
        }
    }
}
