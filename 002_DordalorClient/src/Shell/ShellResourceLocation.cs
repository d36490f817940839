using System;

namespace Dordalor.Client.Shell
{
    /// <summary>
    /// Contains type and resource index information about shell objects.
    /// </summary>
    public struct ShellResourceLocation
    {
        /// <summary>
        /// The path of the module that contains this resource.
        /// </summary>
        public string ModulePath { get; }

        /// <summary>
        /// This is the icon index passed to the shell together with ModulePath.
        /// </summary>
        public int ResourceIndex { get; }

        public ShellResourceLocation(string modulePath, int resourceIndex)
        {
            if (modulePath == null) throw new ArgumentNullException("modulePath");

            ModulePath = modulePath;
            ResourceIndex = resourceIndex;
        }

        /// <summary>
        /// Returns a resource string using the format accepted by shell API.
        /// </summary>
        /// <returns>This resource's path and full identifier.</returns>
        public string ResourceReference
        {
            get
            {
                // This gives the "path,index" form used for DefaultIcon values; for example,
                // "C:\x.dll" with index 3 gives "C:\x.dll,3".
                return string.Format("{0},{1}", ModulePath, ResourceIndex);
            }
        }
    }
}
