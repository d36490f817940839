/*
 * Locates Office application and document windows through Win32 calls and reaches their object
 * models. Class-name tables map each main or document-editor window class to Word, Excel or
 * PowerPoint. The handle-based entry points hand off to the per-application helpers once the type
 * is known. The enumeration methods collect matching top-level or child windows into lists tagged
 * with their owning process id. The static constructor builds and starts one shared COM
 * dispatcher, and RegisterApplicationInROT nudges an application window with messages, waiting
 * first for PowerPoint to become input-idle.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using log4net;
using Microsoft.Office.Core;
using Dordalor.Client.InUseNotifications;
using Dordalor.Client.Windows.Interop;

#region ReSharper
// ReSharper disable InconsistentNaming
#endregion

namespace Dordalor.Client.Windows.InUseNotifications
{
    public static class OfficeHelper
    {
        private static readonly ILog log;

        public const string OFFICE_COMMANDBAR_CLASS = "MsoCommandBar";
        public const string OFFICE_RIBBON_COMMANDBAR_TITLE = "Ribbon";
        /// <summary>
        /// Created and started once in the static constructor and shared by every caller through
        /// Dispatcher.
        /// </summary>
        private static readonly COMDispatcher dispatcher;

        /// <summary>
        /// Upper bound on how long RegisterApplicationInROT waits for a PowerPoint process to
        /// become input-idle.
        /// </summary>
        private static readonly TimeSpan MAX_WAITFORINPUTIDLE_INTERVAL = TimeSpan.FromMilliseconds(500);

        private const uint WM_GETTEXT = 0x000D;
        private const uint WM_ACTIVATEAPP = 0x001C;
        private const uint WM_USER = 0x0400;
        /// <summary>
        /// Standard accessibility object id that asks AccessibleObjectFromWindow for the
        /// application's native object model rather than an accessibility wrapper.
        /// </summary>
        private const uint OBJID_NATIVEOM = 0xFFFFFFF0;

        public static COMDispatcher Dispatcher { get { return dispatcher; } }

        /// <summary>
        /// Runs once, before the first use of any OfficeHelper member, so the dispatcher is already
        /// running when callers read Dispatcher.
        /// </summary>
        static OfficeHelper()
        {
            log = LogManager.GetLogger(typeof(OfficeHelper));

            dispatcher = new COMDispatcher();
            dispatcher.Run();
        }

        /// <summary>
        /// Only msoTrue maps to true; every other value, including msoCTrue and msoTriStateMixed,
        /// yields false.
        /// </summary>
        public static bool ToBoolean(this MsoTriState value)
        {
            return MsoTriState.msoTrue == value;
        }

        /// <summary>
        /// Descends a chain of class names, each step taking the previous window as parent. For top
        /// → "A" → "B", a missing "B" returns the "A" window when returnLastFound is set, and
        /// IntPtr.Zero otherwise. An empty name sequence returns topWindowHwnd unchanged.
        /// </summary>
        public static IntPtr GetWindowByClassNames(IntPtr topWindowHwnd, IEnumerable<string> windowClassNames, bool returnLastFound = false)
        {
            if (windowClassNames == null)
            {
                throw new ArgumentNullException("windowClassNames");
            }

            IntPtr firstWindow = topWindowHwnd;
            foreach (string windowClassName in windowClassNames)
            {
                var searchAfterWindow = firstWindow;
                // Passing IntPtr.Zero as the child-after argument starts at the parent's first
                // child, so only the first match on each level is followed.
                firstWindow = NativeMethods.FindWindowEx(searchAfterWindow, IntPtr.Zero, windowClassName, null);
                if (IntPtr.Zero == firstWindow)
                {
                    return returnLastFound ? searchAfterWindow : IntPtr.Zero;
                }
            }

            return firstWindow;
        }

        public static IEnumerable<WindowInUse> EnumerateWindows(OfficeAppType appType, string className)
        {
            if (className == null)
            {
                throw new ArgumentNullException("className");
            }

            List<WindowInUse> windowsInUse = new List<WindowInUse>();
            // The callback ignores lParam and closes over the result list, filling it as
            // EnumWindows visits each top-level window.
            NativeMethods.EnumWindowsProc proc = (hWnd, lParam) => EnumerateWindowsHandler(appType, className, windowsInUse, hWnd);
            bool success = NativeMethods.EnumWindows(proc, IntPtr.Zero);
            // Keeps the delegate reachable until EnumWindows has returned, so the collector cannot
            // free it while native code may still call it.
            GC.KeepAlive(proc);

            // On failure the partial list is discarded and the last Win32 error is raised as an
            // exception.
            if (!success)
            {
                var win32Error = Win32Exception.GetLastWin32Error();
                throw new Win32Exception(win32Error);
            }

            return windowsInUse;
        }

        /// <summary>
        /// Shared callback for both enumerations; it returns true in every case, so the walk never
        /// stops early. A window is added only when its class equals className exactly and its
        /// owning process id is nonzero. A window whose class cannot be read gets a null name and
        /// is skipped, because className is non-null.
        /// </summary>
        private static bool EnumerateWindowsHandler(OfficeAppType appType, string className, ICollection<WindowInUse> info, IntPtr handle)
        {
            if (OfficeHelper.GetWindowClassName(handle) != className)
            {
                return true;
            }

            UInt32 processId = 0;
            NativeMethods.GetWindowThreadProcessId(handle, out processId);
            if (processId == 0)
            {
                return true;
            }

            info.Add(new WindowInUse(appType, handle, processId));
            return true;
        }

        public static IEnumerable<WindowInUse> EnumerateChildWindows(IntPtr parentWindowHwnd, OfficeAppType appType, string className)
        {
            if (className == null)
            {
                throw new ArgumentNullException("className");
            }

            List<WindowInUse> windowsInUse = new List<WindowInUse>();
            // Same collector as EnumerateWindows, applied to the descendants of parentWindowHwnd.
            NativeMethods.EnumChildProc proc = (hWnd, lParam) => EnumerateWindowsHandler(appType, className, windowsInUse, hWnd);
            bool success = NativeMethods.EnumChildWindows(parentWindowHwnd, proc, IntPtr.Zero);
            GC.KeepAlive(proc);

            if (!success)
            {
                var win32Error = Win32Exception.GetLastWin32Error();
                throw new Win32Exception(win32Error);
            }

            return windowsInUse;
        }

        public static string GetWindowClassName(IntPtr handle)
        {
            // The buffer holds 256 characters including the terminator, so longer class names come
            // back cut short; a zero return from GetClassName means failure and yields null.
            StringBuilder builder = new StringBuilder(256);
            int number = NativeMethods.GetClassName(handle, builder, builder.Capacity);
            if (number == 0)
            {
                return null;
            }

            return builder.ToString();
        }

        public static string GetWindowText(IntPtr handle)
        {
            StringBuilder builder = new StringBuilder(256);
            // WM_GETTEXT returns the number of characters copied, so a window with an empty title
            // also yields null rather than an empty string; titles longer than 255 characters are
            // truncated.
            int result = NativeMethods.SendMessage(handle, WM_GETTEXT, builder.Capacity, builder);
            if (result == 0)
            {
                return null;
            }

            return builder.ToString();
        }

        /// <summary>
        /// Asks the window for its native object model, using T's COM interface GUID as the
        /// requested interface id. A zero handle or any nonzero HRESULT from
        /// AccessibleObjectFromWindow yields default(T).
        /// </summary>
        public static T GetOfficeWindow<T>(IntPtr officeWindowHwnd)
        {
            if (IntPtr.Zero == officeWindowHwnd)
            {
                return default(T);
            }

            object unk = null;
            Guid guid = typeof(T).GUID;
            if (NativeMethods.AccessibleObjectFromWindow(officeWindowHwnd, OBJID_NATIVEOM, ref guid, ref unk) == 0)
            {
                return (T)unk;
            }

            return default(T);
        }

        /// <summary>
        /// Resolves the document window via GetWindowByClassNames and tags it with its owning
        /// process id. Returns null when no window is found. Unlike the enumeration handler, a zero
        /// process id is not filtered out here.
        /// </summary>
        public static WindowInUse GetWindowInUseByHandle<T>(OfficeAppType appType, IntPtr topWindowHwnd, IEnumerable<string> documentWindowClasses, bool returnLastFound = false)
        {
            IntPtr hEditorWnd = OfficeHelper.GetWindowByClassNames(topWindowHwnd, documentWindowClasses, returnLastFound);
            if (hEditorWnd == IntPtr.Zero)
            {
                return null;
            }

            UInt32 processId = 0;
            NativeMethods.GetWindowThreadProcessId(hEditorWnd, out processId);

            return new WindowInUse(appType, hEditorWnd, processId);
        }

        public static IEnumerable<WindowInUse> GetApplicationWindows(OfficeAppType appType, string appWindowClassName)
        {
            // Materializes the enumeration into an array, so callers get a fixed snapshot rather
            // than a re-run query.
            return OfficeHelper.EnumerateWindows(appType, appWindowClassName).Where(appWindow => appWindow != null).ToArray();
        }

        /// <summary>
        /// Inverse of GetMainWindowClass: both PowerPoint frame classes map to PowerPoint, and any
        /// unknown or null class gives null.
        /// </summary>
        public static OfficeAppType? GetAppTypeByMainWindowClass(string windowClassName)
        {
            switch (windowClassName)
            {
                case "OpusApp":
                    return OfficeAppType.Word;
                case "XLMAIN":
                    return OfficeAppType.Excel;
                case "PPTFrameClass":   // PowerPoint 2013
                case "PP12FrameClass":  // PowerPoint 2007
                    return OfficeAppType.PowerPoint;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Only PowerPoint varies by version: Version2007 gives "PP12FrameClass" and every other
        /// version gives "PPTFrameClass". Unknown app types throw NotSupportedException.
        /// </summary>
        public static string GetMainWindowClass(OfficeAppType appType, OfficeVersion appVersion)
        {
            switch (appType)
            {
                case OfficeAppType.Word:
                    return "OpusApp";
                case OfficeAppType.Excel:
                    return "XLMAIN";
                case OfficeAppType.PowerPoint:
                    switch (appVersion)
                    {
                        case OfficeVersion.Version2007: return "PP12FrameClass";
                        default: return "PPTFrameClass";
                    }
                default:
                    throw new NotSupportedException(string.Format("appType \"{0}\" is not supported", appType));
            }
        }

        /// <summary>
        /// Maps a document-editor child window class, not a main window class, to its application;
        /// unrecognized classes give null.
        /// </summary>
        public static OfficeAppType? GetAppTypeByDocumentEditorClass(string windowClassName)
        {
            switch (windowClassName)
            {
                case "_WwG":
                    return OfficeAppType.Word;
                case "EXCEL7":
                    return OfficeAppType.Excel;
                case "mdiClass":    // PowerPoint 2013
                case "paneClassDC": // PowerPoint 2007
                    return OfficeAppType.PowerPoint;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Identifies the application from the top window's class and hands the handle to that
        /// helper, e.g. "XLMAIN" → Excel → ExcelHelper. Unreadable or non-Office classes return
        /// null instead of throwing.
        /// </summary>
        public static WindowInUse GetWindowInUseByHandle(IntPtr topWindowHandle)
        {
            string windowClassName = GetWindowClassName(topWindowHandle);
            if (string.IsNullOrEmpty(windowClassName))
            {
                return null;
            }

            OfficeAppType? appType = GetAppTypeByMainWindowClass(windowClassName);
            if (!appType.HasValue)
            {
                return null;
            }

            WindowInUse window = null;
            switch (appType)
            {
                case OfficeAppType.Word:
                    window = WordHelper.GetWindowinUseByHandle(topWindowHandle);
                    break;
                case OfficeAppType.Excel:
                    window = ExcelHelper.GetWindowinUseByHandle(topWindowHandle);
                    break;
                case OfficeAppType.PowerPoint:
                    window = PowerPointHelper.GetWindowinUseByHandle(topWindowHandle);
                    break;
                default:
                    throw new NotSupportedException(string.Format("Application is not supported. [AppType={0}]", appType));
            }

            return window;
        }

        /// <summary>
        /// Dispatches on the caller-supplied type without checking that the handle's window class
        /// matches it.
        /// </summary>
        public static IntPtr GetEditorWindowHandle(OfficeAppType appType, IntPtr topWindowHandle)
        {
            switch (appType)
            {
                case OfficeAppType.Word:
                    return WordHelper.GetEditorWindowHandle(topWindowHandle);
                case OfficeAppType.Excel:
                    return ExcelHelper.GetEditorWindowHandle(topWindowHandle);
                case OfficeAppType.PowerPoint:
                    return PowerPointHelper.GetEditorWindowHandle(topWindowHandle);
                default:
                    throw new NotSupportedException(string.Format("Application is not supported. [AppType={0}]", appType));
            }
        }

        /// <summary>
        /// Each supported type defers to its own helper; anything else throws
        /// NotSupportedException.
        /// </summary>
        public static object GetActiveApplication(OfficeAppType appType)
        {
            switch (appType)
            {
                case OfficeAppType.Word: return WordHelper.GetActiveApplication();
                case OfficeAppType.Excel: return ExcelHelper.GetActiveApplication();
                case OfficeAppType.PowerPoint: return PowerPointHelper.GetActiveApplication();
                default:
                    throw new NotSupportedException(string.Format("Not supported for {0}", appType));
            }
        }

        /// <summary>
        /// For PowerPoint, waits briefly for the process to become input-idle, then sends
        /// WM_ACTIVATEAPP to the main window twice, first as deactivate and then as activate. Every
        /// other type receives a single WM_USER + 18 message instead.
        /// </summary>
        public static void RegisterApplicationInROT(OfficeAppType appType, IntPtr appMainWindowHandle, UInt32 appProcessId)
        {
            if (OfficeAppType.PowerPoint == appType)
            {
                // For some reason PowerPoint can lose its registration on a file when its non-document window appears (as window in use).
                // So, we wait for application to complete initialization first and after that we register file in ROT.

                Process process = null;
                try
                {
                    process = Process.GetProcessById((int)appProcessId);
                    // A false result after 500 ms is only logged; the activation messages are
                    // still sent.
                    if (!process.WaitForInputIdle((int)MAX_WAITFORINPUTIDLE_INTERVAL.TotalMilliseconds))
                    {
                        // Window is busy, you can't query an information about it
                        log.DebugFormat("Timed out waiting for application. [AppType={0}, PID={1}]", appType, appProcessId);
                    }
                }
                catch (ArgumentException)
                {
                    // Process is not running
                    log.DebugFormat("Office application is not running [AppType={0}, PID={1}]", appType, appProcessId);
                }
                catch (InvalidOperationException)
                {
                    // Process already exited
                    log.DebugFormat("Office application has already exited [AppType={0}, PID={1}]", appType, appProcessId);
                }
                finally
                {
                    // Releases the Process handle whether the lookup succeeded, timed out or
                    // threw.
                    if (process != null)
                    {
                        process.Dispose();
                    }
                }

                // A wParam of 0 signals deactivation, so the application sees a full
                // deactivate-then-activate cycle; SendMessage blocks until each message is
                // handled.
                NativeMethods.SendMessage(appMainWindowHandle, WM_ACTIVATEAPP, IntPtr.Zero, IntPtr.Zero);

                // When Office application window is activated
                NativeMethods.SendMessage(appMainWindowHandle, WM_ACTIVATEAPP, new IntPtr(1), IntPtr.Zero);

                return;
            }

            // Other application types get this message synchronously with zero parameters and no
            // idle wait.
            NativeMethods.SendMessage(appMainWindowHandle, WM_USER + 18, IntPtr.Zero, IntPtr.Zero);
        }
    }
}
