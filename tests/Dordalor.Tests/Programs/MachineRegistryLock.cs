using System;
using System.IO;
using System.Threading;
using Xunit;

namespace Dordalor.Tests.Programs
{
    /// <summary>
    /// Mono's registry is one store for every process of this user on this machine (the overlay
    /// keys, the ports and token the sync service publishes, the settings): the tests of the
    /// Registry collection hold this lock while they run, so that test runs of several checkouts
    /// take turns.
    /// </summary>
    public sealed class MachineRegistryLock : IDisposable
    {
        private readonly FileStream lockFile;

        public MachineRegistryLock()
        {
            var path = Path.Combine(Path.GetTempPath(), "dordalor-tests-machine-registry.lock");
            var deadline = DateTime.UtcNow.AddMinutes(2);
            while (this.lockFile == null)
            {
                try
                {
                    this.lockFile = new FileStream(path, FileMode.CreateNew, FileAccess.Write, FileShare.None, 1, FileOptions.DeleteOnClose);
                }
                catch (IOException) when (DateTime.UtcNow < deadline)
                {
                    Thread.Sleep(200);
                }
                catch (IOException)
                {
                    // A run that died left the lock behind.
                    File.Delete(path);
                    deadline = DateTime.UtcNow.AddMinutes(2);
                }
            }
        }

        public void Dispose()
        {
            this.lockFile.Dispose();
        }
    }

    [CollectionDefinition("Registry")]
    public class RegistryCollection : ICollectionFixture<MachineRegistryLock>
    {
    }
}
