/*
 * One item of a shell folder, reached through IFolder.Items or ParseName. Verbs lists its actions
 * as IFolderItemVerb objects, and InvokeVerb runs one. Name is the default member and can be set;
 * declaration order follows the dual interface's slots.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Drive.Interop.Shell
{
    [ComImport]
    [Guid("FAC32C80-CBE4-11CE-8350-444553540000")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [DefaultMember("Name")]
    public interface IFolderItem
    {
        object Application { get; }

        object Parent { get; }

        string Name { get; set; }

        string Path { get; }

        object GetLink { get; }

        object GetFolder { get; }

        bool IsLink { get; }

        bool IsFolder { get; }

        bool IsFileSystem { get; }

        bool IsBrowsable { get; }

        DateTime ModifyDate { get; set; }

        int Size { get; }

        string Type { get; }

        IFolderItemVerbs Verbs();

        void InvokeVerb(Object vVerb);
    }
}
