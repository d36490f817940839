/*
 * Base class for a subscription to a native event source. Enable asks the derived class for a
 * GCHandle and a SafeHandle, checks both and keeps them; Disable releases them and can be followed
 * by another Enable, while Dispose releases them for good. Both go through Dispose(bool), which
 * calls UnhookEventSource before closing a valid handle. Derived classes report events through
 * OnEventRaised, which raises EventRaised.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Drive.Interop
{
    public abstract class SystemEventSource<T> : IDisposable
        where T : SystemEventArgs
    {
        private readonly object syncRoot = new object();

        private GCHandle callback;

        /// <summary>
        /// Set before the lock is taken in Dispose, so any later Enable or Disable throws
        /// ObjectDisposedException.
        /// </summary>
        private volatile bool disposed;

        private SafeHandle source;

        protected SystemEventSource()
        {
        }

        /// <summary>
        /// The finalizer passes false, so only the GCHandle is freed; the SafeHandle is left to its
        /// own finalization.
        /// </summary>
        ~SystemEventSource()
        {
            Dispose(false);
        }

        public bool IsEnabled => source != null;

        public void Disable()
        {
            if (disposed)
                throw new ObjectDisposedException(GetType().FullName);

            lock (syncRoot)
                Dispose(true);
        }

        public void Dispose()
        {
            disposed = true;

            lock (syncRoot)
                Dispose(true);

            GC.SuppressFinalize(this);
        }

        public void Enable()
        {
            if (disposed)
                throw new ObjectDisposedException(GetType().FullName);

            lock (syncRoot)
            {
                if (this.source != null)
                    return;

                // Frees any leftover callback handle before a new one is stored.
                Dispose(true);

                var eventSource = CreateEventSource();
                GCHandle gcHandle = eventSource.Item1;
                SafeHandle source = eventSource.Item2;

                // Each failure path releases whichever half was acquired before throwing, so a
                // failed Enable leaves the instance disabled.
                if (source == null)
                {
                    if (gcHandle.IsAllocated)
                        gcHandle.Free();

                    throw new InvalidOperationException(Strings.se_acquireNativeResource);
                }

                if (source.IsInvalid)
                {
                    if (gcHandle.IsAllocated)
                        gcHandle.Free();

                    throw new InvalidOperationException(Strings.se_acquireInvalidNativeResource);
                }

                if (!gcHandle.IsAllocated)
                {
                    source.Dispose();
                    throw new InvalidOperationException(Strings.se_pinDelegate);
                }

                callback = gcHandle;
                this.source = source;
            }
        }

        public event EventHandler<T> EventRaised;

        protected abstract Tuple<GCHandle, SafeHandle> CreateEventSource();

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (source != null)
                {
                    if (!source.IsInvalid)
                    {
                        UnhookEventSource(source);
                        source.Dispose();
                    }

                    source = null;
                }
            }

            // A default GCHandle means nothing is held; after freeing, the field is reset so a
            // second call does nothing.
            if (callback != new GCHandle())
            {
                if (callback.IsAllocated)
                    callback.Free();

                callback = new GCHandle();
            }
        }

        protected void OnEventRaised(T e)
        {
            if (e == null)
                throw new ArgumentNullException(Strings.se_onEventRaised);

            EventRaised?.Invoke(this, e);
        }

        /// <summary>
        /// Called from Dispose(bool) only for a valid handle, just before that handle is disposed.
        /// </summary>
        protected abstract void UnhookEventSource(SafeHandle handle);
    }
}
