/*
 * An immutable pair of a module path, which must not be null, and a resource index.
 * ResourceReference writes it as path,-index: for icons.dll with 3 it gives "icons.dll,-3".
 */
using System;

namespace Dordalor.Client.Windows.Shell
{
    public struct ShellResourceLocation
    {
        public ShellResourceLocation(string modulePath, int resourceIndex)
        {
            if (modulePath == null)
            {
                throw new ArgumentNullException("modulePath");
            }
            ModulePath = modulePath;
            ResourceIndex = resourceIndex;
        }

        public string ModulePath { get; }

        public int ResourceIndex { get; }

        public string ResourceReference
        {
            get { return string.Format("{0},-{1}", ModulePath, ResourceIndex); }
        }
    }
}
