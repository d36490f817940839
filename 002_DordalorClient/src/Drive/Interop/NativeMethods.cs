using System;
using System.Runtime.InteropServices;
using System.Text;
using Dordalor.Client.Windows.Interop;

namespace Dordalor.Client.Drive.Interop
{
    /// <summary>
    /// user32, kernel32, advapi32, ole32, oleacc and shell32 declarations (winuser.h, winnt.h,
    /// shlobj.h) used by the in-use tracker, the shell icons, the drive and the shutdown handling.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// OpenProcessToken needs TOKEN_QUERY | TOKEN_ADJUST_PRIVILEGES before
        /// AdjustTokenPrivileges can enable SE_SHUTDOWN_NAME, which ExitWindowsEx needs.
        /// </summary>
        public const uint TOKEN_QUERY = 0x0008;
        public const uint TOKEN_ADJUST_PRIVILEGES = 0x0020;
        public const uint SE_PRIVILEGE_ENABLED = 0x00000002;
        public const string SE_SHUTDOWN_NAME = "SeShutdownPrivilege";

        /// <summary>
        /// This is -16 held as uint because AccessibleObjectFromWindow takes dwObjectID as uint. It
        /// asks for the window's native object model.
        /// </summary>
        public const uint OBJID_NATIVEOM = 0xFFFFFFF0;
        public const uint WM_GETTEXT = 0x000D;
        /// <summary>
        /// Out-of-context callbacks run on the thread that set the hook, through its message loop.
        /// That thread must keep pumping messages, and hmodWinEventProc may then be IntPtr.Zero.
        /// </summary>
        public const uint WINEVENT_OUTOFCONTEXT = 0x0000;

        public delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        public delegate bool EnumChildProc(IntPtr hWnd, IntPtr lParam);

        /// <summary>
        /// A delegate handed to native code must stay referenced for as long as native code may
        /// call it. For WINEVENTPROC that is the whole life of the hook, or the collector frees it.
        /// </summary>
        public delegate void WINEVENTPROC(IntPtr hWinEventHook, uint eventType, IntPtr hWnd, int idObject, int idChild, uint dwEventThread, uint dwmsEventTime);

        /// <summary>
        /// Parent is the direct parent, Root walks the parent chain, and RootOwner also follows
        /// owners.
        /// </summary>
        public enum AncestorFlags : uint
        {
            Parent = 1,
            Root = 2,
            RootOwner = 3,
        }

        /// <summary>
        /// Values are the native enumeration numbers. The gap between 1 and 10 keeps them aligned
        /// with it, so never renumber.
        /// </summary>
        public enum TOKEN_INFORMATION_CLASS
        {
            TokenUser = 1,
            TokenStatistics = 10,
        }

        /// <summary>
        /// Each bit selects which SHFOLDERCUSTOMSETTINGS fields are read or written.
        /// </summary>
        [Flags]
        public enum FolderCustomSettingsMask : uint
        {
            InfoTip = 0x00000004,
            Clsid = 0x00000008,
            IconFile = 0x00000010,
        }

        /// <summary>
        /// ReadWrite is 3, both bits together.
        /// </summary>
        public enum FolderCustomSettingsRW : uint
        {
            Read = 0x00000001,
            ForceWrite = 0x00000002,
            ReadWrite = Read | ForceWrite,
        }

        /// <summary>
        /// WinEvent ids (winuser.h EVENT_*).
        /// </summary>
        public static class EventIds
        {
            /// <summary>
            /// SetWinEventHook takes a min..max range. A hook over 0x0003..0x800C also receives
            /// every id in between, so narrow ranges cut traffic.
            /// </summary>
            public const uint EVENT_SYSTEM_FOREGROUND = 0x0003;
            public const uint EVENT_SYSTEM_MOVESIZESTART = 0x000A;
            public const uint EVENT_SYSTEM_MOVESIZEEND = 0x000B;
            public const uint EVENT_SYSTEM_MINIMIZEEND = 0x0017;
            public const uint EVENT_OBJECT_CREATE = 0x8000;
            public const uint EVENT_OBJECT_DESTROY = 0x8001;
            public const uint EVENT_OBJECT_FOCUS = 0x8005;
            public const uint EVENT_OBJECT_LOCATIONCHANGE = 0x800B;
            public const uint EVENT_OBJECT_NAMECHANGE = 0x800C;
        }

        /// <summary>
        /// The object and child ids a WinEvent names a whole window by.
        /// </summary>
        public static class EventObjectStyle
        {
            /// <summary>
            /// With idObject OBJID_WINDOW and idChild CHILDID_SELF, an event concerns the window
            /// itself rather than a part of it.
            /// </summary>
            public const int OBJID_WINDOW = 0;
            public const int CHILDID_SELF = 0;
        }

        /// <summary>
        /// Office window classes (and the ribbon dock's caption) the in-use tracker watches for.
        /// </summary>
        public static class WindowClassNames
        {
            /// <summary>
            /// The values are class names exactly as GetClassName returns them and FindWindowEx
            /// takes them. Changing one stops that window from being matched.
            /// </summary>
            public const string WordMain = "_WwG";
            public const string WordUnknown = "OpusApp";
            public const string ExcelMain = "EXCEL7";
            public const string ExcelApp = "XLMAIN";
            public const string PPTFrame = "mdiClass";
            public const string PPTFrame2016 = "paneClassDC";
            public const string NetUIHwnd = "NetUIHWND";
            public const string NetUIAuxillaryWindowMsoCtlBarTopFrameDockingWindow = "MsoDockTop";
        }

        /// <summary>
        /// Passed by value to WindowFromPoint, so the order x then y must hold.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int x;
            public int y;
        }

        /// <summary>
        /// LowPart is unsigned and HighPart signed, 8 bytes in all.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct LUID
        {
            public uint LowPart;
            public int HighPart;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct LUID_AND_ATTRIBUTES
        {
            public LUID pLuid;
            public uint Attributes;
        }

        /// <summary>
        /// This holds one LUID_AND_ATTRIBUTES inline rather than an array, so PrivilegeCount must
        /// be 1.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct TOKEN_PRIVILEGES
        {
            public uint PrivilegeCount;
            public LUID_AND_ATTRIBUTES Privileges;
        }

        /// <summary>
        /// Filled by GetTokenInformation with TokenStatistics. AuthenticationId names the logon
        /// session of the token.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct TOKEN_STATISTICS
        {
            public LUID TokenId;
            public LUID AuthenticationId;
            public long ExpirationTime;
            public uint TokenType;
            public uint ImpersonationLevel;
            public uint DynamicCharged;
            public uint DynamicAvailable;
            public uint GroupCount;
            public uint PrivilegeCount;
            public LUID ModifiedId;
        }

        /// <summary>
        /// Set dwSize to Marshal.SizeOf of this structure before each call. The cch fields count
        /// characters, not bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SHFOLDERCUSTOMSETTINGS
        {
            public uint dwSize;
            public FolderCustomSettingsMask dwMask;
            public IntPtr pvid;
            public string pszWebViewTemplate;
            public uint cchWebViewTemplate;
            public string pszWebViewTemplateVersion;
            public string pszInfoTip;
            public uint cchInfoTip;
            public IntPtr pclsid;
            public uint dwFlags;
            public string pszIconFile;
            public uint cchIconFile;
            public int iIconIndex;
            public string pszLogo;
            public uint cchLogo;
        }

        /// <summary>
        /// For these SetLastError imports, read Marshal.GetLastWin32Error straight after a false
        /// return, before any other call can overwrite it.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool OpenProcessToken(IntPtr processHandle, uint desiredAccess, out IntPtr tokenHandle);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool LookupPrivilegeValue(string lpSystemName, string lpName, out LUID lpLuid);

        /// <summary>
        /// A true return does not prove the privilege was enabled. The last error is
        /// ERROR_NOT_ALL_ASSIGNED when the token lacks it.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool AdjustTokenPrivileges(IntPtr tokenHandle, bool disableAllPrivileges, ref TOKEN_PRIVILEGES newState, uint bufferLength, IntPtr previousState, IntPtr returnLength);

        /// <summary>
        /// tokenInformationLength is in bytes, and returnLength gives the size needed when the
        /// buffer is too small.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool GetTokenInformation(IntPtr tokenHandle, TOKEN_INFORMATION_CLASS tokenInformationClass, IntPtr tokenInformation, uint tokenInformationLength, out uint returnLength);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool ExitWindowsEx(uint uFlags, uint dwReason);

        /// <summary>
        /// hWnd must be a top-level window of the calling thread. Each create is paired with
        /// ShutdownBlockReasonDestroy on the same window.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool ShutdownBlockReasonCreate(IntPtr hWnd, string pwszReason);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool ShutdownBlockReasonDestroy(IntPtr hWnd);

        [DllImport("kernel32.dll")]
        public static extern uint GetCurrentThreadId();

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr GetModuleHandle(string lpModuleName);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern uint GetShortPathName(string lpszLongPath, StringBuilder lpszShortPath, int cchBuffer);

        /// <summary>
        /// The filter applies only to the calling thread, which must be in a single-threaded
        /// apartment. The return is an HRESULT, with 0 meaning success.
        /// </summary>
        [DllImport("ole32.dll")]
        public static extern int CoRegisterMessageFilter(IMessageFilter newFilter, out IMessageFilter oldFilter);

        /// <summary>
        /// Registers newFilter (or none) and drops the filter it replaces.
        /// </summary>
        public static int CoRegisterMessageFilter(IMessageFilter newFilter)
        {
            return CoRegisterMessageFilter(newFilter, out _);
        }

        /// <summary>
        /// The return is an HRESULT. riid names the interface asked for, and the object comes back
        /// as IDispatch.
        /// </summary>
        [DllImport("oleacc.dll")]
        public static extern int AccessibleObjectFromWindow(IntPtr hwnd, uint dwObjectID, ref Guid riid, [MarshalAs(UnmanagedType.IDispatch)] ref object ppvObject);

        [DllImport("user32.dll")]
        public static extern bool IsWindowVisible(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern bool IsWindowEnabled(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        public static extern IntPtr GetAncestor(IntPtr hwnd, AncestorFlags flags);

        [DllImport("user32.dll")]
        public static extern IntPtr WindowFromPoint(POINT point);

        /// <summary>
        /// Returns the thread id, or 0 on failure; the process id is written to lpdwProcessId.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool EnumChildWindows(IntPtr hWndParent, EnumChildProc lpEnumFunc, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// For WM_GETTEXT, wParam is the buffer capacity in characters including the terminator.
        /// With 256, at most 255 characters are copied, and the return counts them.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern int SendMessage(IntPtr hWnd, uint msg, int wParam, StringBuilder lParam);

        /// <summary>
        /// nMaxCount includes the terminator, and class names are at most 256 characters.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

        /// <summary>
        /// Returns a SafeWindowEventHookHandle, so disposing or finalizing it unhooks. idProcess
        /// and idThread set to 0 mean all processes and threads.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern SafeWindowEventHookHandle SetWinEventHook(uint eventMin, uint eventMax, IntPtr hmodWinEventProc, WINEVENTPROC lpfnWinEventProc, uint idProcess, uint idThread, uint dwFlags);

        [DllImport("user32.dll")]
        public static extern bool UnhookWinEvent(IntPtr hWinEventHook);

        /// <summary>
        /// The HRESULT comes back as uint, with 0 meaning success.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        public static extern uint SHGetSetFolderCustomSettings(ref SHFOLDERCUSTOMSETTINGS pfcs, string pszPath, FolderCustomSettingsRW dwReadWrite);
    }

    /// <summary>
    /// The handle SetWinEventHook returns; releasing it unhooks the event.
    /// </summary>
    internal sealed class SafeWindowEventHookHandle : Microsoft.Win32.SafeHandles.SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// The marshaller creates the returned handle through this parameterless constructor.
        /// base(true) makes the object own the hook.
        /// </summary>
        private SafeWindowEventHookHandle()
            : base(true)
        {
        }

        /// <summary>
        /// Runs at most once, from Dispose or the finalizer. The base class never passes a handle
        /// of 0 or -1 here.
        /// </summary>
        protected override bool ReleaseHandle()
        {
            return NativeMethods.UnhookWinEvent(handle);
        }
    }
}
