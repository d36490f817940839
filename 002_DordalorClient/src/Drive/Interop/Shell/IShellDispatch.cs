/*
 * The shell automation entry point, as a hidden dual COM interface. NameSpace turns a directory
 * value into an IFolder, which leads on to IFolderItems and their verbs. The remaining methods
 * drive desktop actions such as opening, exploring, arranging windows and shutdown. Member order
 * fixes each call's slot, so entries must not be reordered or removed.
 */
using System;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Drive.Interop.Shell
{
    [ComImport]
    [Guid("D8F015C0-C278-11CE-A49E-444553540000")]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IShellDispatch
    {
        Object Application { get; }

        Object Parent { get; }

        IFolder NameSpace(Object vDir);

        IFolder BrowseForFolder(int hWnd, [MarshalAs(UnmanagedType.BStr)]string sTitle, int iOptions,
            [Optional]Object vRootFolder);

        Object Windows();

        void Open(Object vDir);

        void Explore(Object vDir);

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

        void ControlPanelItem([MarshalAs(UnmanagedType.BStr)]string bstrDir);
    }
}
