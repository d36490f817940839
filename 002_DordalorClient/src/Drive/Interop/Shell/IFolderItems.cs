/*
 * The items of a shell folder returned by IFolder.Items. Enumerate them, or fetch one through
 * Item, whose index is passed as an object.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Drive.Interop.Shell
{
    [ComImport]
    [Guid("744129E0-CBE5-11CE-8350-444553540000")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IFolderItems : IEnumerable
    {
        int Count { get; }

        Object Application { get; }

        Object Parent { get; }

        IFolderItem Item(Object index);
    }
}
