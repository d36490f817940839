/*
 * Managed factory that builds an API adapter for one sync path from its cache path, volume name,
 * icon path and log settings.
 */
using Dordalor.Client.Cache;

namespace Dordalor.Client.Windows.WebDrive
{
    public delegate IWebDriveApiAdapter ConstructWebDriveApiAdapter(
        WebDriveHandler webDriveHandler,
        SyncPath syncPath,
        string cachePath,
        string volumeName,
        string iconPath,
        WebDriveLogSettings logSettings);
}
