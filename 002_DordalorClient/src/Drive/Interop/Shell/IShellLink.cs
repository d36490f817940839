using System;
using System.Runtime.InteropServices;
using System.Text;
using static Dordalor.Client.Drive.Interop.COMInterop;

namespace Dordalor.Client.Drive.Interop.Shell
{
    /// <summary>
    /// The shell's IShellLinkW (shobjidl.h); the methods stand in vtable order.
    /// </summary>
    [ComImport]
    [Guid("000214F9-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IShellLink
    {
        /// <summary>
        /// cch is the buffer capacity in characters, and the StringBuilder must hold at least that,
        /// such as 260 for cch 260. pfd may be IntPtr.Zero.
        /// </summary>
        void GetPath([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszFile, int cch, IntPtr pfd, uint fFlags);

        /// <summary>
        /// Keep the methods in this order. Inserting, removing or moving one shifts every later
        /// call onto the wrong vtable slot.
        /// </summary>
        void GetIDList(out PIDL ppidl);

        void SetIDList(PIDL pidl);

        void GetDescription([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszName, int cch);

        void SetDescription([MarshalAs(UnmanagedType.LPWStr)] string pszName);

        void GetWorkingDirectory([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszDir, int cch);

        void SetWorkingDirectory([MarshalAs(UnmanagedType.LPWStr)] string pszDir);

        void GetArguments([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszArgs, int cch);

        void SetArguments([MarshalAs(UnmanagedType.LPWStr)] string pszArgs);

        void GetHotkey(out short pwHotkey);

        void SetHotkey(short wHotkey);

        void GetShowCmd(out int piShowCmd);

        void SetShowCmd(int iShowCmd);

        void GetIconLocation([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszIconPath, int cch, out int piIcon);

        void SetIconLocation([MarshalAs(UnmanagedType.LPWStr)] string pszIconPath, int iIcon);

        void SetRelativePath([MarshalAs(UnmanagedType.LPWStr)] string pszPathRel, uint dwReserved);

        /// <summary>
        /// These methods return void, so a failing HRESULT turns into an exception rather than a
        /// return value.
        /// </summary>
        void Resolve(IntPtr hwnd, uint fFlags);

        void SetPath([MarshalAs(UnmanagedType.LPWStr)] string pszFile);
    }
}
