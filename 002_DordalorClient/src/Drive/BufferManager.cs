/*
 * Hands out byte arrays through four interchangeable strategies behind one abstract base: allocate
 * every time, keep one spare, keep a stack of spares, or keep a stack of weak references that the
 * garbage collector may clear. The reusing strategies take back only buffers at least BufferSize
 * long and serve GetBuffer from those. GetLargeBuffer serves requests of any size. Callers get a
 * buffer, use it, and hand it back through RecycleBuffer so that a later call can return the same
 * array.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Dordalor.Client.Drive
{
    public abstract class BufferManager : IBufferManager
    {
        /// <summary>
        /// Default length for GetBuffer and also the minimum length a buffer needs to be kept for
        /// reuse. If it is raised later, held buffers that are now too short are dropped when they
        /// are next popped or swept.
        /// </summary>
        public int BufferSize { get; set; } = 10240;

        public abstract byte[] GetBuffer();

        /// <summary>
        /// The result is at least bufferSize long and can be longer when a recycled array is
        /// reused, so callers must track how many bytes they actually use.
        /// </summary>
        public abstract byte[] GetLargeBuffer(int bufferSize);

        public abstract void RecycleBuffer(byte[] buffer);

        // no reuse implementation
        public class NoReuse : BufferManager
        {
            public override byte[] GetBuffer()
            {
                return new byte[BufferSize];
            }

            public override byte[] GetLargeBuffer(int bufferSize)
            {
                return new byte[bufferSize];
            }

            public override void RecycleBuffer(byte[] buffer)
            {
                // do nothing
            }
        }

        public class SimpleReuse : BufferManager
        {
            /// <summary>
            /// The single spare slot; it holds at most one buffer.
            /// </summary>
            private byte[] recycledBuffer;

            public override byte[] GetBuffer()
            {
                // Exchange empties the slot atomically, so two concurrent callers never receive
                // the same array. A spare shorter than BufferSize is dropped, and an empty slot
                // fails the check and leads to a new allocation.
                var retVal = Interlocked.Exchange(ref this.recycledBuffer, null);
                if (retVal?.Length >= BufferSize)
                {
                    return retVal;
                }

                return new byte[BufferSize];
            }

            public override byte[] GetLargeBuffer(int bufferSize)
            {
                var retVal = Interlocked.Exchange(ref this.recycledBuffer, null);
                if (retVal != null)
                {
                    if (retVal.Length >= bufferSize)
                    {
                        return retVal;
                    }

                    // A spare too small for this request but still fit for GetBuffer is put back
                    // instead of dropped. For example, with BufferSize 10240, a 12000-byte spare
                    // and a request for 20000, the spare is restored and a new 20000-byte array is
                    // returned. The put-back is a plain write, so it replaces any buffer recycled
                    // into the slot in the meantime.
                    if (retVal.Length >= BufferSize)
                    {
                        this.recycledBuffer = retVal;
                    }
                }

                return new byte[bufferSize];
            }

            public override void RecycleBuffer(byte[] buffer)
            {
                // Null and short buffers are ignored; an accepted buffer replaces whatever spare
                // the slot held.
                if (buffer?.Length >= BufferSize)
                {
                    this.recycledBuffer = buffer;
                }
            }
        }

        public class StrongReuse : BufferManager
        {
            /// <summary>
            /// Last recycled, first handed out; held buffers stay alive until they are popped
            /// again.
            /// </summary>
            private readonly ConcurrentStack<byte[]> buffersToReuse = new ConcurrentStack<byte[]>();

            public override byte[] GetBuffer()
            {
                // Pops until a long enough buffer turns up; shorter ones can only be present if
                // BufferSize grew after they were recycled, and they are discarded.
                while (this.buffersToReuse.TryPop(out var bufferInCache))
                {
                    if (bufferInCache.Length >= BufferSize)
                    {
                        return bufferInCache;
                    }
                }

                return new byte[BufferSize];
            }

            public override byte[] GetLargeBuffer(int bufferSize)
            {
                // Buffers passed over because they are too short for this request, yet at least
                // BufferSize, are parked here. The finally block pushes them back both after a hit
                // and after a fresh allocation.
                var nonSolutionRecycledBuffers = new Stack<byte[]>();
                try
                {
                    while (this.buffersToReuse.TryPop(out var bufferInCache))
                    {
                        if (bufferInCache.Length >= bufferSize)
                        {
                            return bufferInCache;
                        }

                        if (bufferInCache.Length >= BufferSize)
                        {
                            nonSolutionRecycledBuffers.Push(bufferInCache);
                        }
                    }

                    return new byte[bufferSize];
                }
                finally
                {
                    // Popping the local stack reverses the order they were taken in, so they
                    // return to the shared stack in their original order: top A over B comes back
                    // as A over B.
                    while (nonSolutionRecycledBuffers.Count > 0)
                    {
                        this.buffersToReuse.Push(nonSolutionRecycledBuffers.Pop());
                    }
                }
            }

            public override void RecycleBuffer(byte[] buffer)
            {
                if (buffer?.Length >= BufferSize)
                {
                    this.buffersToReuse.Push(buffer);
                }
            }
        }

        /// <summary>
        /// Works like StrongReuse, but each spare sits behind a weak reference, so a buffer nobody
        /// else holds can be reclaimed while it waits.
        /// </summary>
        public class WeakReuse : BufferManager
        {
            private readonly ConcurrentStack<WeakReference<byte[]>> buffersToReuse = new ConcurrentStack<WeakReference<byte[]>>();

            public override byte[] GetBuffer()
            {
                while (this.buffersToReuse.TryPop(out var weakReferenceToBufferInCache))
                {
                    if (weakReferenceToBufferInCache.TryGetTarget(out var bufferInCache))
                    {
                        if (bufferInCache.Length >= BufferSize)
                        {
                            return bufferInCache;
                        }
                    }
                    else
                    {
                        // A reclaimed entry triggers a sweep of the whole stack, and the loop then
                        // continues popping from the swept stack.
                        this.CleanCollectedEntries();
                    }
                }

                return new byte[BufferSize];
            }

            public override byte[] GetLargeBuffer(int bufferSize)
            {
                var nonSolutionRecycledBuffers = new Stack<byte[]>();
                try
                {
                    while (this.buffersToReuse.TryPop(out var weakReferenceToBufferInCache))
                    {
                        if (weakReferenceToBufferInCache.TryGetTarget(out var bufferInCache))
                        {
                            if (bufferInCache.Length >= bufferSize)
                            {
                                return bufferInCache;
                            }

                            if (bufferInCache.Length >= BufferSize)
                            {
                                nonSolutionRecycledBuffers.Push(bufferInCache);
                            }
                        }
                        else
                        {
                            this.CleanCollectedEntries();
                        }
                    }

                    return new byte[bufferSize];
                }
                finally
                {
                    while (nonSolutionRecycledBuffers.Count > 0)
                    {
                        // While parked in the local stack these buffers were strongly held and
                        // could not be reclaimed; they go back under fresh weak references.
                        this.buffersToReuse.Push(new WeakReference<byte[]>(nonSolutionRecycledBuffers.Pop()));
                    }
                }
            }

            /// <summary>
            /// Drains the whole stack and drops entries whose target was reclaimed or is shorter
            /// than BufferSize. It then pushes the survivors back in their original order under new
            /// weak references. Entries pushed by other threads during the drain are swept along
            /// with the rest.
            /// </summary>
            private void CleanCollectedEntries()
            {
                var discoveredStillAliveBuffers = new Stack<byte[]>();
                while (this.buffersToReuse.TryPop(out var weakReferenceToBufferInCache))
                {
                    if (weakReferenceToBufferInCache.TryGetTarget(out var bufferInCache))
                    {
                        if (bufferInCache.Length >= BufferSize)
                        {
                            discoveredStillAliveBuffers.Push(bufferInCache);
                        }
                    }
                }

                while (discoveredStillAliveBuffers.Count > 0)
                {
                    this.buffersToReuse.Push(new WeakReference<byte[]>(discoveredStillAliveBuffers.Pop()));
                }
            }

            public override void RecycleBuffer(byte[] buffer)
            {
                if (buffer?.Length >= BufferSize)
                {
                    this.buffersToReuse.Push(new WeakReference<byte[]>(buffer));
                }
            }
        }
    }
}
