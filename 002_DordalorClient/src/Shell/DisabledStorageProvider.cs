/*
 * A storage provider that does nothing: registration calls are no-ops and every identity property
 * is null or empty.
 */
using System;

namespace Dordalor.Client.Shell
{
    public sealed class DisabledStorageProvider : IWindowsStorageProvider
    {
        public void Register(string syncRootPath, int iconIndex)
        {
        }

        public void Unregister()
        {
        }

        public string ID => null;
        public Guid CLSID => Guid.Empty;
        public string SyncRootPath => null;
    }
}
