/*
 * Registers a sync root path with an icon index, unregisters it, and exposes its ID, CLSID and
 * path.
 */
using System;

namespace Dordalor.Client.Windows.Shell
{
    public interface IWindowsStorageProvider
    {
        void Register(string syncRootPath, int iconIndex);
        void Unregister();

        string ID { get; }
        Guid CLSID { get; }
        string SyncRootPath { get; }
    }
}
