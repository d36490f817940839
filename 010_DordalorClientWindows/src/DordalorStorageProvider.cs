/*
 * Identifies the Dordalor provider to the Windows storage-provider base class by a fixed ID string
 * and class GUID, and points it to a resources library next to the executing assembly.
 */
using System;
using System.IO;
using System.Reflection;
using Dordalor.Client.Shell;

namespace Dordalor.Client.Windows
{
    public class DordalorStorageProvider : WindowsStorageProvider
    {
        public const int DORDALOR_ICON_INDEX = 118;
        public const int SYNCDRIVE_ICON_INDEX = 116;

        private static readonly Guid PROVIDER_CLSID = new Guid("A800C3BA-E9AF-4F94-8842-22B09BB54CD1");

        public DordalorStorageProvider()
        {
            // CodeBase is a URI, so it goes through Uri.LocalPath to get a file-system path before
            // the folder is taken.
            ResourcesLibraryPath = Path.Combine(Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath)
                , "DordalorShellExt.dll");
        }

        public override string ID
        {
            get { return "Dordalor"; }
        }

        public override Guid CLSID
        {
            get { return PROVIDER_CLSID; }
        }

        protected override string ResourcesLibraryPath { get; }
    }
}
