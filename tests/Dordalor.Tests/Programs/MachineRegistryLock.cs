using System;
using System.IO;
using System.Threading;

namespace Dordalor.Tests.Programs
{
    /// <summary>
    /// Mono's registry is one store for every process on this machine (the overlay keys, and the
    /// ports and token the sync service publishes): test runs that write there take turns.
    /// </summary>
    internal static class MachineRegistryLock
    {
        public static IDisposable Take()
        {
            var path = Path.Combine(Path.GetTempPath(), "dordalor-tests-machine-registry.lock");
            var deadline = DateTime.UtcNow.AddMinutes(1);
            while (true)
            {
                try
                {
                    return new FileStream(path, FileMode.CreateNew, FileAccess.Write, FileShare.None, 1, FileOptions.DeleteOnClose);
                }
                catch (IOException) when (DateTime.UtcNow < deadline)
                {
                    Thread.Sleep(200);
                }
                catch (IOException)
                {
                    // A run that died left the lock behind.
                    File.Delete(path);
                    deadline = DateTime.UtcNow.AddMinutes(1);
                }
            }
        }
    }
}
