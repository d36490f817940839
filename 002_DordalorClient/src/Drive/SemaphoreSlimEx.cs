/*
 * Extension methods that wait on a SemaphoreSlim, either blocking or asynchronously, and return a
 * handle whose Dispose releases it once, so a using block holds the semaphore for its scope.
 */
using System;
using System.Runtime.Versioning;
using System.Threading;
using System.Threading.Tasks;

namespace Dordalor.Client.Drive
{
    public static class SemaphoreSlimEx
    {
        public static IDisposable Lock(this SemaphoreSlim semaphore)
        {
            semaphore.Wait();
            return new Unlocker(semaphore);
        }

        public static async Task<IDisposable> LockAsync(this SemaphoreSlim semaphore)
        {
            await semaphore.WaitAsync();
            return new Unlocker(semaphore);
        }

        private struct Unlocker : IDisposable
        {
            private readonly SemaphoreSlim semaphore;

            public Unlocker(SemaphoreSlim semaphore)
            {
                this.semaphore = semaphore;
            }

            /// <summary>
            /// There is no guard against a second Dispose; each call releases one more count.
            /// </summary>
            public void Dispose()
            {
                this.semaphore.Release();
            }
        }
    }
}
