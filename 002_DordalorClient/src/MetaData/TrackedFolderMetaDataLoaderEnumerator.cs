/*
 * Wraps an enumerator over a loader's tracked items. Reads and moves go straight to that inner
 * enumerator, and disposal calls the loader's RemoveEnumerator with this wrapper.
 */
namespace Dordalor.Client.MetaData
{
    using System.Collections;
    using System.Collections.Generic;

    using Dordalor.Client.Cache;

    public class TrackedFolderMetaDataLoaderEnumerator : IEnumerator<TrackedItem>
    {
        private readonly TrackedFolderMetaDataLoader trackedFolderMetaDataLoader;

        private readonly IEnumerator<TrackedItem> enumerator;

        internal TrackedFolderMetaDataLoaderEnumerator(TrackedFolderMetaDataLoader trackedFolderMetaDataLoader)
        {
            this.trackedFolderMetaDataLoader = trackedFolderMetaDataLoader;
            // The inner enumerator is taken once here, and every Current, MoveNext and Reset call
            // uses it.
            this.enumerator = this.trackedFolderMetaDataLoader.TrackedItems.GetEnumerator();
        }

        public TrackedItem Current => this.enumerator.Current;

        object IEnumerator.Current => this.enumerator.Current;

        public void Dispose()
        {
            // Disposal goes to the loader, passing this wrapper, rather than to the inner
            // enumerator.
            this.trackedFolderMetaDataLoader.RemoveEnumerator(this);
        }

        public bool MoveNext()
        {
            return this.enumerator.MoveNext();
        }

        public void Reset()
        {
            this.enumerator.Reset();
        }
    }
}
