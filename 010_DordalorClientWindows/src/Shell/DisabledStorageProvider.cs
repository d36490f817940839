/*
 * An IWindowsStorageProvider that does nothing. Register and Unregister are empty, ID and
 * SyncRootPath return null, and CLSID returns Guid.Empty.
 */
using System;

namespace Dordalor.Client.Windows.Shell
{
    public sealed class DisabledStorageProvider : IWindowsStorageProvider
    {
        public void Register(string syncRootPath, int iconIndex)
        {
        }

        public void Unregister()
        {
        }

        public string ID { get { return null; } }

        public Guid CLSID { get { return Guid.Empty; } }

        public string SyncRootPath { get { return null; } }
    }
}
