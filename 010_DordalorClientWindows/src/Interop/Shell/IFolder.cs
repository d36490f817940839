/*
 * Declares the shell's scriptable folder interfaces: a folder hands out its items, each item hands
 * out its verbs, and a verb runs through DoIt. Every interface is a dual COM interface, so member
 * order must match the vtable; reordering or inserting members misroutes calls. The item and verb
 * collections enumerate through IEnumerable.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Windows.Interop.Shell
{
    [ComImport]
    [Guid("BBCBDE60-C3FF-11CE-8350-444553540000")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [DefaultMember("Title")]
    public interface IFolder
    {
        /// <summary>
        /// Title is also the default member, so late-bound reads of the folder object return it.
        /// </summary>
        string Title { get; }
        object Application { get; }
        object Parent { get; }
        IFolder ParentFolder { get; }
        /// <summary>
        /// Returns the folder's contents as a collection that supports Count, Item and foreach.
        /// </summary>
        IFolderItems Items();
        /// <summary>
        /// Looks up one entry by its name inside this folder, not by a full path.
        /// </summary>
        IFolderItem ParseName([In][MarshalAs(UnmanagedType.BStr)] string bName);
        void NewFolder([In][MarshalAs(UnmanagedType.BStr)] string bName, [In][Optional] object vOptions);
        void MoveHere(object vItem, [In][Optional] object vOptions);
        /// <summary>
        /// Unlike MoveHere and NewFolder, vOptions is not marked Optional here, so callers must
        /// always supply it.
        /// </summary>
        void CopyHere(object vItem, object vOptions);
        /// <summary>
        /// With a null item, the shell returns the header text of column iColumn instead of an
        /// item's value.
        /// </summary>
        string GetDetailsOf(object vItem, int iColumn);
    }
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [Guid("FAC32C80-CBE4-11CE-8350-444553540000")]
    [DefaultMember("Name")]
    public interface IFolderItem
    {
        object Application { get; }
        object Parent { get; }
        /// <summary>
        /// Name is the default member, and setting it renames the item in the shell.
        /// </summary>
        string Name { get; set; }
        string Path { get; }
        object GetLink { get; }
        object GetFolder { get; }
        bool IsLink { get; }
        bool IsFolder { get; }
        bool IsFileSystem { get; }
        bool IsBrowsable { get; }
        DateTime ModifyDate { get; set; }
        /// <summary>
        /// Size is a 32-bit int, so it cannot represent lengths above int.MaxValue.
        /// </summary>
        int Size { get; }
        string Type { get; }
        IFolderItemVerbs Verbs();
        void InvokeVerb(object vVerb);
    }
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [DefaultMember("Name")]
    [Guid("08EC3E00-50B0-11CF-960C-0080C7F4EE85")]
    public interface IFolderItemVerb
    {
        object Application { get; }
        object Parent { get; }
        string Name { get; }
        void DoIt();
    }
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [Guid("1F8352C0-50B0-11CF-960C-0080C7F4EE85")]
    public interface IFolderItemVerbs : IEnumerable
    {
        int Count { get; }
        object Application { get; }
        object Parent { get; }
        IFolderItemVerb Item(object index);
    }
    [ComImport]
    [Guid("744129E0-CBE5-11CE-8350-444553540000")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IFolderItems : IEnumerable
    {
        int Count { get; }
        object Application { get; }
        object Parent { get; }
        /// <summary>
        /// index is passed as a variant holding a zero-based number.
        /// </summary>
        IFolderItem Item(object index);
    }
}
