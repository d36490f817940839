using System;
using System.Collections.Generic;
using System.Threading;

namespace Dordalor.Client.UI.WPF.Helpers
{
    /// <summary>
    /// Keeps a collection of <see cref="IDisposable"/> object that can be disposed altogether.
    /// </summary>
    public sealed class DisposableCollection: IDisposable
    {
        /// <summary>
        /// Set to null by Dispose. Add must therefore come before Dispose.
        /// </summary>
        private List<IDisposable> disposables = new List<IDisposable>();

        /// <summary>
        /// Add the specified instance of IDisposable to the collection
        /// </summary>
        /// <param name="disposable"></param>
        public void Add(IDisposable disposable)
        {
            this.disposables.Add(disposable);
        }

        /// <summary>
        /// Call Dispose on all the items in collection.
        /// </summary>
        public void Dispose()
        {
            // Exchange hands the list to exactly one caller. Repeated or concurrent Dispose calls
            // dispose each item only once.
            var local = Interlocked.Exchange(ref this.disposables, null);
            if (local != null)
            {
                foreach (var disposable in local)
                {
                    // An exception here stops the loop, and the remaining items are not disposed.
                    disposable.Dispose();
                }
            }
        }
    }
}
