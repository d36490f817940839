/*
 * One action on a folder item, obtained from IFolderItemVerbs. DoIt runs it, and Name, the default
 * member, gives its label.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Drive.Interop.Shell
{
    [ComImport]
    [Guid("08EC3E00-50B0-11CF-960C-0080C7F4EE85")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [DefaultMember("Name")]
    public interface IFolderItemVerb
    {
        object Application { get; }

        object Parent { get; }

        string Name { get; }

        void DoIt();
    }
}
