/*
 * A shell folder as a dual COM interface. Items and ParseName give its contents as IFolderItem
 * objects, while NewFolder, MoveHere and CopyHere act on the folder. Title is the default member,
 * and member order must match the interface's slots.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Drive.Interop.Shell
{
    [ComImport]
    [Guid("BBCBDE60-C3FF-11CE-8350-444553540000")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [DefaultMember("Title")]
    public interface IFolder
    {
        string Title { get; }

        Object Application { get; }

        Object Parent { get; }

        IFolder ParentFolder { get; }

        IFolderItems Items();

        IFolderItem ParseName([MarshalAs(UnmanagedType.BStr)] string bName);

        void NewFolder([MarshalAs(UnmanagedType.BStr)] string bName,
            [Optional]Object vOptions);

        void MoveHere(Object vItem, [Optional]Object vOptions);

        void CopyHere(Object vItem, Object vOptions);

        string GetDetailsOf(Object vItem, int iColumn);
    }
}
