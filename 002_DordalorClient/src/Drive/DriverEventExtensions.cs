/*
 * Builds a log label for the process behind a file system request: "name:id" when the process can
 * be found by its id, otherwise just the id.
 */
using System.Diagnostics;

namespace Dordalor.Client.Drive
{
    public static class DriverEventExtensions
    {
        public static string GetProcessLoggingName(this IFileSystemRequestInfo driverEvent)
        {
            Process process;
            if (ProcessHelper.TryGetProcessById(driverEvent.ProcessId, out process))
            {
                return $"{process.ProcessName}:{driverEvent.ProcessId}";
            }
            else
            {
                return $"{driverEvent.ProcessId}";
            }
        }
    }
}
