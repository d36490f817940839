namespace Dordalor.Client.Drive.Interop
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    public static class SemaphoreSlimEx
    {
        public static async Task<T> WaitAsync<T>(this SemaphoreSlim semaphore, Func<Task<T>> func)
        {
            // The wait happens before the try, so the semaphore is only released if it was
            // actually acquired.
            await semaphore.WaitAsync();
            try
            {
                return await func();
            }
            finally
            {
                semaphore.Release();
            }
        }

        /// <summary>
        /// Blocks until acquired; disposing the result releases exactly once per Dispose call, so
        /// it must be disposed only once.
        /// </summary>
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

        /// <summary>
        /// Value type, so it is boxed when returned as IDisposable.
        /// </summary>
        private struct Unlocker : IDisposable
        {
            private readonly SemaphoreSlim _semaphore;

            public Unlocker(SemaphoreSlim semaphore)
            {
                _semaphore = semaphore;
            }

            public void Dispose()
            {
                _semaphore.Release();
            }
        }
    }
}
