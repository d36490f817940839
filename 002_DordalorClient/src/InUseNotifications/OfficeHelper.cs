#region Usings

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Linq;
using System.Text;

using Dordalor.Client.Drive.Interop;

using log4net;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;

#endregion

namespace Dordalor.Client.InUseNotifications
{
	/// <summary>
	/// Office 2007, 2010 and 2013 COM APIs helper.
	/// </summary>
	public static class OfficeHelper
	{
		#region Private (static) fields

		/// <summary>
		/// log4net logger
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(typeof(OfficeHelper));

		/// <summary>
		/// Window class name of COM CommandBar
		/// </summary>
		public const string OFFICE_COMMANDBAR_CLASS = @"MsoCommandBar";

		/// <summary>
		/// Caption of COM CommandBar
		/// </summary>
		public const string OFFICE_RIBBON_COMMANDBAR_TITLE = @"Ribbon";

		/// <summary>
		/// WM_ACTIVATEAPP window message.
		/// </summary>
		private const uint WM_ACTIVATEAPP = 0x001C;

		/// <summary>
		/// Application defined window message (WM_USER + 18) sent to register the application in ROT.
		/// </summary>
		private const uint WM_USER_REGISTER_IN_ROT = 0x0412;

		/// <summary>
		/// COM STA thread message pump
		/// </summary>
		private static readonly COMDispatcher dispatcher;

		/// <summary>
		/// Maximum wait for Input Idle Interval (500 ms).
		/// </summary>
		/// <remarks>All operation should be done immediately, but:
		/// The WaitForInputIdle method can return False if either there are no message queues for the process or if the wait has timed out. The method returns true after the process is idle.</remarks>
		private static readonly TimeSpan MAX_WAITFORINPUTIDLE_INTERVAL = TimeSpan.FromMilliseconds(500);

		#endregion

		#region Public properties

		/// <summary>
		/// COM STA thread message pump
		/// </summary>
		public static COMDispatcher Dispatcher
		{
			get { return dispatcher; }
		}

		#endregion

		#region Static constructor, Finalizer

		/// <summary>
		/// Static initializer. Initializes COM environment.
		/// </summary>
		static OfficeHelper()
		{
			// The dispatcher is created and started once per process, before any member of this
			// class runs, so every COM call routed through it lands on the same running STA
			// thread.
			dispatcher = new COMDispatcher();
			dispatcher.Run();
		}

		#endregion

		#region Extension methods

		/// <summary>
		/// Converts an MsoTriState value into an equivalent boolean value.
		/// </summary>
		/// <param name="value">The value to convert.</param>
		/// <returns><b>true</b> if <paramref name="value"/> is <b>True</b>; otherwise, <b>false</b>.</returns>
		public static bool ToBoolean(this MsoTriState value)
		{
			// MsoTriState uses -1 for True; any other value, including Mixed and the positive
			// toggle values, maps to false.
			return (true == ((int) value == -1));
		}

		#endregion

		/// <summary>
		/// Returns the last window, if <paramref name="windowClassNames"/> points out to a child window.
		/// </summary>
		/// <param name="topWindowHwnd">Top window handle. The function looks for windows in its child windows list.</param>
		/// <param name="windowClassNames">Window class names hierarchy list which identifies a child window.</param>
		/// <param name="returnLastFound">Indicates whether to return parent window if <paramref name="windowClassNames"/> points out to a child window.</param>
		/// <returns>Window handle if <paramref name="windowClassNames"/> point out to child window.</returns>
		public static IntPtr GetWindowByClassNames(IntPtr topWindowHwnd, IEnumerable<string> windowClassNames, bool returnLastFound = false)
		{
			if (windowClassNames == null)
				throw new ArgumentNullException("windowClassNames");

			// Enumerates app child windows
			var resultWindowHwnd = topWindowHwnd;
			// Each class name is looked up as the first child of the window found in the previous
			// step, so the list is read as a path from the top window downwards. An empty list
			// returns the top window itself.
			foreach (var windowClassName in windowClassNames)
			{
				var parentWindowHwnd = resultWindowHwnd;
				resultWindowHwnd = NativeMethods.FindWindowEx(parentWindowHwnd, IntPtr.Zero, windowClassName, null);
				// On a missed step the caller either gets the deepest window found so far or zero,
				// depending on returnLastFound.
				if (IntPtr.Zero == resultWindowHwnd)
                    return (returnLastFound) ? parentWindowHwnd : IntPtr.Zero;
			}

			return resultWindowHwnd;
		}

		/// <summary>
		/// Enumerates windows and returns list of windows of <paramref name="className"/> window class.
		/// </summary>
		/// <param name="appType"></param>
		/// <param name="className">Expected window class.</param>
		/// <returns>List of windows of <paramref name="className"/> window class.</returns>
		public static IEnumerable<WindowInUse> EnumerateWindows(OfficeAppType appType, string className)
		{
			if (className == null)
				throw new ArgumentNullException("className");

			var windowsInUse = new List<WindowInUse>();

			// The lambda captures the result list so the native callback can fill it; the handler
			// always returns true, so enumeration never stops early.
			NativeMethods.EnumWindowsProc enumFilesCallback = (hWnd, lParam) => EnumerateWindowsHandler(appType, className, windowsInUse, hWnd);

			var success = NativeMethods.EnumWindows(enumFilesCallback, IntPtr.Zero);
			// Keeps the delegate reachable until EnumWindows returns; otherwise the GC could
			// collect it while native code still calls through it.
			GC.KeepAlive(enumFilesCallback);

			if (!success)
			{
				// A false result is turned into an exception, so callers never receive a partial
				// list from a failed enumeration.
				throw new Win32Exception(Win32Exception.GetLastWin32Error());
			}

			return windowsInUse;
		}

		/// <summary>
		/// Handles window callback function for window enumeration
		/// </summary>
		/// <param name="appType"></param>
		/// <param name="className">Window class.</param>
		/// <param name="info">Window info</param>
		/// <param name="handle">Window handle.</param>
		/// <returns>Always <c>true</c>, allows to continue windows enumeration.</returns>
		private static bool EnumerateWindowsHandler(OfficeAppType appType, string className, ICollection<WindowInUse> info, IntPtr handle)
		{
			// Gets window class
			if (GetWindowClassName(handle) != className)
				return true;

			// Ignores windows of invalid processes
			uint processId;
			// A zero process id means the window could not be resolved to a process, so such
			// windows are left out of the result.
			NativeMethods.GetWindowThreadProcessId(handle, out processId);

            if (processId == 0)
				return true;

			info.Add(new WindowInUse(appType, handle, processId));

			return true;
		}

		/// <summary>
		/// Enumerates windows and returns list of windows of <paramref name="className"/> window class
		/// </summary>
		/// <param name="parentWindowHwnd">Parent window handle.</param>
		/// <param name="appType"></param>
		/// <param name="className">Expected window class.</param>
		/// <returns>List of windows of <paramref name="className"/> window class.</returns>
		public static IEnumerable<WindowInUse> EnumerateChildWindows(IntPtr parentWindowHwnd, OfficeAppType appType, string className)
		{
			if (className == null)
				throw new ArgumentNullException("className");

			var windowsInUse = new List<WindowInUse>();

			NativeMethods.EnumChildProc enumFilesCallback = (hWnd, lParam) => EnumerateWindowsHandler(appType, className, windowsInUse, hWnd);

			var success = NativeMethods.EnumChildWindows(parentWindowHwnd, enumFilesCallback, IntPtr.Zero);
			// Same lifetime rule as in EnumerateWindows: the callback must stay alive for the
			// whole native call.
			GC.KeepAlive(enumFilesCallback);

			if (!success)
			{
				throw new Win32Exception(Win32Exception.GetLastWin32Error());
			}

			return windowsInUse;
		}

		/// <summary>
		/// Returns instance of Word/Excel/PowerPoint app COM interface by window handle
		/// </summary>
		/// <param name="officeWindowHwnd">Word/Excel/PowerPoint window handle</param>
		/// <typeparam name="T">Office COM interface type.</typeparam>
		/// <returns>Instance of Word/Excel/PowerPoint app COM interface.</returns>
		public static T GetOfficeWindow<T>(IntPtr officeWindowHwnd)
		{
			// A zero handle short-circuits to null (default) without a native call.
			if (IntPtr.Zero == officeWindowHwnd)
				return default(T);

			// Gets OM COM object to manage file save event
			object officeObj = null;
			var iid = typeof(T).GUID;
			// OBJID_NATIVEOM asks the window for the application's own object model, typed by the
			// interface GUID of T. Any nonzero HRESULT yields default(T) instead of an exception.
			var result = NativeMethods.AccessibleObjectFromWindow(officeWindowHwnd, NativeMethods.OBJID_NATIVEOM, ref iid, ref officeObj);
			if (0 == result)
				return (T) officeObj;
			return default(T);
		}

		public static WindowInUse GetWindowInUseByHandle<T>(OfficeAppType appType, IntPtr topWindowHwnd, IEnumerable<string> documentWindowClasses, bool returnLastFound = false)
		{
			var resultWindowHwnd = GetWindowByClassNames(topWindowHwnd, documentWindowClasses, returnLastFound);

			if (resultWindowHwnd == IntPtr.Zero)
				return null;

			uint processId;
			NativeMethods.GetWindowThreadProcessId(resultWindowHwnd, out processId);
			return new WindowInUse(appType, resultWindowHwnd, processId);
		}

		public static IEnumerable<WindowInUse> GetApplicationWindows(OfficeAppType appType, string appWindowClassName)
		{
			// The null filter is defensive; EnumerateWindows only adds constructed instances.
			var appWindows = EnumerateWindows(appType, appWindowClassName).Where(appWindow => null != appWindow).ToArray();
			return appWindows;
		}

		public static OfficeAppType? GetAppTypeByMainWindowClass(string windowClassName)
		{
			if (windowClassName == WordHelper.MAIN_WINDOW_CLASS)
				return OfficeAppType.MicrosoftWord;
			if (windowClassName == ExcelHelper.MAIN_WINDOW_CLASS)
				return OfficeAppType.MicrosoftExcel;
			// PowerPoint 2007 uses its own main window class, so both classes map to the same app
			// type.
			if (windowClassName == PowerPointHelper.MAIN_WINDOW_CLASS_2010_UP || windowClassName == PowerPointHelper.MAIN_WINDOW_CLASS_2007)
				return OfficeAppType.MicrosoftPowerPoint;
			return null;
		}

		[SuppressMessage("ReSharper", "SwitchStatementMissingSomeCases")]
		public static string GetMainWindowClass(OfficeAppType appType, OfficeVersion appVersion)
		{
			switch (appType)
			{
				case OfficeAppType.MicrosoftWord: return WordHelper.MAIN_WINDOW_CLASS;
				case OfficeAppType.MicrosoftExcel: return ExcelHelper.MAIN_WINDOW_CLASS;
				case OfficeAppType.MicrosoftPowerPoint:
					// Must stay in step with GetAppTypeByMainWindowClass: 2007 gets its own class,
					// every other version the shared one.
					return (appVersion == OfficeVersion.Version2007) ? PowerPointHelper.MAIN_WINDOW_CLASS_2007 : PowerPointHelper.MAIN_WINDOW_CLASS_2010_UP;
				default:
					throw new NotSupportedException(string.Format("App type is not supported by OfficeHelper: '{0}'.", appType));
			}
		}

		public static OfficeAppType? GetAppTypeByDocumentEditorClass(string windowClassName)
		{
			if (windowClassName == WordHelper.DOCUMENT_WINDOW_CLASS)
				return OfficeAppType.MicrosoftWord;
			if (windowClassName == ExcelHelper.DOCUMENT_WINDOW_CLASS)
				return OfficeAppType.MicrosoftExcel;
			// As for the main window, PowerPoint 2007 has a distinct document window class.
			if (windowClassName == PowerPointHelper.DOCUMENT_WINDOW_CLASS || windowClassName == PowerPointHelper.DOCUMENT_WINDOW_CHILD_CLASS_2007_2010)
				return OfficeAppType.MicrosoftPowerPoint;
			return null;
		}

		public static WindowInUse GetWindowInUseByHandle(IntPtr topWindowHandle)
		{
			var windowClassName = GetWindowClassName(topWindowHandle);

			if (string.IsNullOrEmpty(windowClassName))
				return null;

			var appType = GetAppTypeByMainWindowClass(windowClassName);

			if (appType == null)
				return null;

			WindowInUse windowInUse;
			switch (appType)
			{
				case OfficeAppType.MicrosoftWord:
					windowInUse = WordHelper.GetWindowinUseByHandle(topWindowHandle);
					break;
				case OfficeAppType.MicrosoftExcel:
					windowInUse = ExcelHelper.GetWindowinUseByHandle(topWindowHandle);
					break;
				case OfficeAppType.MicrosoftPowerPoint:
					windowInUse = PowerPointHelper.GetWindowinUseByHandle(topWindowHandle);
					break;
				default:
					throw new NotSupportedException(string.Format("MsOffice application type is not supported: '{0}'.", appType));
			}

			return windowInUse;
		}

		public static IntPtr GetEditorWindowHandle(OfficeAppType appType, IntPtr topWindowHandle)
		{
			switch (appType)
			{
				case OfficeAppType.MicrosoftWord: return WordHelper.GetEditorWindowHandle(topWindowHandle);
				case OfficeAppType.MicrosoftExcel: return ExcelHelper.GetEditorWindowHandle(topWindowHandle);
				case OfficeAppType.MicrosoftPowerPoint: return PowerPointHelper.GetEditorWindowHandle(topWindowHandle);
				default:
					throw new NotSupportedException(string.Format("MsOffice application type is not supported: '{0}'.", appType));
			}
		}

		public static object GetActiveApplication(OfficeAppType appType)
		{
			switch (appType)
			{
				case OfficeAppType.MicrosoftWord: return WordHelper.GetActiveApplication();
				case OfficeAppType.MicrosoftExcel: return ExcelHelper.GetActiveApplication();
				case OfficeAppType.MicrosoftPowerPoint: return PowerPointHelper.GetActiveApplication();
				default:
					throw new NotSupportedException(string.Format("MsOffice app type '{0}' is not supported.", appType));
			}
		}

		public static void RegisterApplicationInROT(OfficeAppType appType, IntPtr appMainWindowHandle, uint appProcessId)
		{
			// PowerPoint is not sent the private register message. Instead, after it has had up to
			// 500 ms to become input-idle, it receives a deactivate then activate pair.
			if (appType == OfficeAppType.MicrosoftPowerPoint)
			{
				Process appProcessByProcId = null;
				try
				{
					appProcessByProcId = Process.GetProcessById((int)appProcessId);
					// A timeout here is only logged; the activation messages below are still sent.
					if (!appProcessByProcId.WaitForInputIdle((int)MAX_WAITFORINPUTIDLE_INTERVAL.TotalMilliseconds))
					{
						log.DebugFormat("Could not register {0} [Pid:{1}] in ROT, process is not in WaitForInputIdle state.", appType, appProcessId);
					}
				}
				catch (ArgumentException)
				{
					log.DebugFormat("Could not register {0} [Pid:{1}] in ROT, process is not running.", appType, appProcessId);
				}
				catch (InvalidOperationException)
				{
					// The process does not have an interface (/embedding).
					log.DebugFormat("Could not register {0} [Pid:{1}] in ROT, process does not have an interface.", appType, appProcessId);
				}
				finally
				{
					if (appProcessByProcId != null)
						appProcessByProcId.Dispose();
				}

				// Order matters: wParam 0 (deactivate) must come before wParam 1 (activate) so the
				// app sees a fresh activation.
				NativeMethods.SendMessage(appMainWindowHandle, WM_ACTIVATEAPP, IntPtr.Zero, IntPtr.Zero);
				NativeMethods.SendMessage(appMainWindowHandle, WM_ACTIVATEAPP, new IntPtr(1), IntPtr.Zero);
			}
			else
			{
				// 0x0412 is WM_USER + 18, sent to Word and Excel.
				NativeMethods.SendMessage(appMainWindowHandle, WM_USER_REGISTER_IN_ROT, IntPtr.Zero, IntPtr.Zero);
			}
		}

		/// <summary>
		/// Determines the text associated with the specified window.
		/// </summary>
		/// <param name="handle">Window handle.</param>
		/// <returns>Text associated with the specified window, or null.</returns>
		public static string GetWindowText(IntPtr handle)
		{
			var stringBuilder = new StringBuilder(256);
			// WM_GETTEXT copies at most 256 characters including the terminator; longer captions
			// are truncated. A zero result, for an empty caption or a failure, returns null rather
			// than an empty string.
			var resultCode = NativeMethods.SendMessage(handle, NativeMethods.WM_GETTEXT, stringBuilder.Capacity, stringBuilder);
			if (0 == resultCode)
				return null;

			return stringBuilder.ToString();
		}

		/// <summary>
		/// Retrieves the name of the class to which the specified window belongs.
		/// </summary>
		/// <param name="handle">Window handle.</param>
		/// <returns>Window class name, or null.</returns>
		public static string GetWindowClassName(IntPtr handle)
		{
			var stringBuilder = new StringBuilder(256);
			// Class names longer than 255 characters are truncated; a zero result means failure
			// and returns null.
			var resultCode = NativeMethods.GetClassName(handle, stringBuilder, stringBuilder.Capacity);
			if (0 == resultCode)
				return null;

			return stringBuilder.ToString();
		}
	}
}
