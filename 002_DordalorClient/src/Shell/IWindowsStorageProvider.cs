/*
 * Registers or unregisters a Windows storage provider sync root with an icon index, and exposes
 * its ID, CLSID and path.
 */
using System;

namespace Dordalor.Client.Shell {

    public interface IWindowsStorageProvider {

        void Register(string syncRootPath, int iconIndex);
        void Unregister();
        string ID { get; }
        Guid CLSID { get; }
        string SyncRootPath { get; }
    }
}
