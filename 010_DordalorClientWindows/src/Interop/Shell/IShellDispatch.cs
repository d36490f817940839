/*
 * Declares the shell's top-level automation object, the entry point for obtaining folders and
 * triggering desktop actions. It is a dual COM interface, so members must stay in vtable order.
 */
using System.Runtime.InteropServices;

namespace Dordalor.Client.Windows.Interop.Shell
{
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FHidden)]
    [Guid("D8F015C0-C278-11CE-A49E-444553540000")]
    public interface IShellDispatch
    {
        object Application { get; }
        object Parent { get; }
        /// <summary>
        /// vDir is a variant, either a path string or a special-folder number; the returned IFolder
        /// leads to items through Items.
        /// </summary>
        IFolder NameSpace(object vDir);
        IFolder BrowseForFolder(int hWnd, [In][MarshalAs(UnmanagedType.BStr)] string sTitle, int iOptions, [In][Optional] object vRootFolder);
        object Windows();
        void Open(object vDir);
        void Explore(object vDir);
        void MinimizeAll();
        void UndoMinimizeALL();
        void FileRun();
        void CascadeWindows();
        void TileVertically();
        void TileHorizontally();
        void ShutdownWindows();
        void Suspend();
        void EjectPC();
        void SetTime();
        void TrayProperties();
        void Help();
        void FindFiles();
        void FindComputer();
        void RefreshMenu();
        void ControlPanelItem([In][MarshalAs(UnmanagedType.BStr)] string bstrDir);
    }
}
