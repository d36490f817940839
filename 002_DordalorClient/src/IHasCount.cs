using System;

namespace Dordalor.Client {
    /// <summary>
    /// Interface for other desktop applications to get count of folders and files
    /// </summary>
    /// <typeparam name="T">The type of the t.</typeparam>
    public interface IHasCount<T> {
        /// <summary>
        /// CountChanged carries the new count in EventArgs&lt;T&gt;, so listeners need not call
        /// GetCount again.
        /// </summary>
        T GetCount();

        event EventHandler<EventArgs<T>> CountChanged;
    }
}
