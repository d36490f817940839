/*
 * The verbs of a folder item, enumerable through IEnumerable, with Count and an Item lookup whose
 * index is passed as an object.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Drive.Interop.Shell
{
    [ComImport]
    [Guid("1F8352C0-50B0-11CF-960C-0080C7F4EE85")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IFolderItemVerbs : IEnumerable
    {
        int Count { get; }

        Object Application { get; }

        Object Parent { get; }

        IFolderItemVerb Item(Object index);
    }
}
