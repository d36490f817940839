/*
 * Extension helpers for copying streams, walking chains and trees lazily, and scheduling on
 * Retlang fibers and channels with TimeSpan values converted to milliseconds, plus small string
 * and collection conveniences. The fiber overloads validate each interval with ThreadingTimerEx
 * before converting it, but the channel overloads convert without validating. The one-shot
 * subscription helpers dispose their own subscription on the first message. None of the helpers
 * share state.
 */
namespace Dordalor.Client
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Collections.ObjectModel;

    using Retlang.Channels;
    using Retlang.Core;
    using Retlang.Fibers;

    using log4net;
    using Dordalor.Client.Threading;
    using System.IO.Compression;

    public static class Extensions
    {
        /// <summary>
        ///   Copies all data from source stream to destination stream starting from current Position of the source stream.
        /// </summary>
        /// <param name = "destination">Destination stream.</param>
        /// <param name = "source">Source stream.</param>
        /// <returns>Number of bytes written to destination stream.</returns>
        public static long Write(this Stream destination, Stream source)
        {
            // Returns 0 without reading when the source is null, empty or unreadable; Length is
            // read first, so the source must support seeking.
            if (source == null || source.Length == 0 || !source.CanRead)
            {
                return 0L;
            }
            var buffer = new byte[4096];

            int count;
            long total = 0L;

            // Copies from the current position until Read returns 0; a 10000-byte source read from
            // position 0 goes over in chunks of 4096, 4096 and 1808, returning 10000.
            while ((count = source.Read(buffer, 0, buffer.Length)) > 0)
            {
                destination.Write(buffer, 0, count);
                total += count;
            }

            return total;
        }

        /// <summary>
        ///   Creates a new byte array from a specified stream.
        /// </summary>
        /// <param name = "source">Source stream.</param>
        /// <returns>Byte arra that contains all the data from the source stream.</returns>
        public static byte[] ToByteArray(this Stream source)
        {
            // Rewinds first, so the whole stream is copied whatever its current position; this
            // needs a seekable stream.
            source.Position = 0;
            using (var destination = new MemoryStream())
            {
                source.CopyTo(destination);
                return destination.ToArray();
            }
        }

        /// <summary>
        /// Lazily follows a chain until getNext returns null; for example, e.Flatten(x =&gt;
        /// x.InnerException) yields an exception and then each inner one. A cycle never ends.
        /// </summary>
        public static IEnumerable<T> Flatten<T>(this T o, Func<T, T> getNext)
        {
            while (o != null)
            {
                yield return o;
                o = getNext(o);
            }
        }

        /// <summary>
        /// Yields a depth-first pre-order walk: each node, then each child's subtree in turn. A
        /// null node yields nothing, and descend must return a sequence, not null.
        /// </summary>
        public static IEnumerable<T> Flatten<T>(this T o, Func<T, IEnumerable<T>> descend)
        {
            if (o != null)
            {
                yield return o;
                foreach (var child in descend(o))
                {
                    foreach (var n in child.Flatten(descend))
                    {
                        yield return n;
                    }
                }
            }
        }

        /// <summary>
        /// Always a one-element sequence, even when item is null.
        /// </summary>
        public static IEnumerable<T> ToEnumerable<T>(this T item)
        {
            yield return item;
        }

		public static ITimerControl Schedule(this IFiber fiber, Action action, TimeSpan delay) 
		{
			// The delay is validated before conversion; Convert.ToInt64 rounds to the nearest
			// whole number, with halves going to even, so 2.5 ms becomes 2.
			ThreadingTimerEx.ValidateTimerInterval(delay,
												   "Specified delay {0} is out of the range of TimeSpan.TotalMilliseconds");
			return fiber.Schedule(action, Convert.ToInt64(delay.TotalMilliseconds));
		}

        public static ITimerControl Schedule(this IFiber fiber, Action action, TimeSpan first, TimeSpan regular)
        {
            ThreadingTimerEx.ValidateTimerInterval(first,
                                                   "Specified first delay {0} is out of the range of TimeSpan.TotalMilliseconds");
            ThreadingTimerEx.ValidateTimerInterval(regular,
                                                   "Specified repeat delay {0} is out of the range of TimeSpan.TotalMilliseconds");


            // The first delay runs once, then the action repeats at the regular interval, both in
            // milliseconds.
            return fiber.ScheduleOnInterval(action, Convert.ToInt64(first.TotalMilliseconds), Convert.ToInt64(regular.TotalMilliseconds));
        }

        public static IUnsubscriber SubscribeToBatch<T>(this IChannel<T> channel, IScheduler scheduler, Action<IList<T>> receive, TimeSpan interval)
        {
            // The interval is converted with no range check, so Convert.ToInt32 throws
            // OverflowException for intervals beyond int milliseconds.
            return channel.SubscribeToBatch(scheduler, receive, Convert.ToInt32(interval.TotalMilliseconds));
        }

        public static IUnsubscriber SubscribeToKeyedBatch<T, K>(this IChannel<T> channel, IScheduler scheduler, Converter<T, K> keyResolver, Action<IDictionary<K, T>> receive, TimeSpan interval)
        {
            return channel.SubscribeToKeyedBatch(scheduler, keyResolver, receive, Convert.ToInt32(interval.TotalMilliseconds));
        }

        public static IUnsubscriber SubscribeToUniqueBatch<T>(this IChannel<T> channel, IScheduler scheduler, Action<IEnumerable<T>> receive, TimeSpan interval)
        {
            // Each item is its own key, so within one interval duplicate items collapse and
            // receive gets only the distinct values.
            return channel.SubscribeToKeyedBatch(scheduler, o => o, (IDictionary<T, T> dict) => receive(dict.Keys), Convert.ToInt32(interval.TotalMilliseconds));
        }

        public static IUnsubscriber SubscribeToLast<T>(this IChannel<T> channel, IScheduler scheduler, Action<T> receive, TimeSpan interval)
        {
            // Only the most recent message in each interval is delivered.
            return channel.SubscribeToLast(scheduler, receive, Convert.ToInt32(interval.TotalMilliseconds));
        }


        private static readonly ILog log = LogManager.GetLogger(typeof(Extensions));

        public static AsyncCallback Handle(this IDisposingExecutor executor, AsyncCallback asyncCallback)
        {
            // The returned callback does not run the original; it enqueues it, so completion
            // handling happens on the executor rather than on the thread that completed the
            // operation.
            return ar => executor.Enqueue(() => asyncCallback(ar));
        }

        /// <summary>
        /// Join IEnumerable<string> with specified separator.
        /// </summary>
        /// <param name="value">IEnumerable<string></param>
        /// <param name="separator">Separator</param>
        /// <returns>String with joied elements from value </returns>
        public static string Join(this IEnumerable<string> value, string separator)
        {
            return string.Join(separator, value.ToArray());
        }

        /// <summary>
        /// Join IEnumerable<T> with specified separator.
        /// </summary>
        /// <param name="value">IEnumerable<T></param>
        /// <param name="separator">Separator</param>
        /// <returns>String with joied elements from value </returns>
        public static string Join<T>(this IEnumerable<T> value, string separator)
        {
            // Each element is turned into text with ToString; null elements become empty text.
            return string.Join(separator, value);
        }

        public static ITimerControl ScheduleOnInterval(this IFiber fiber, Action action, TimeSpan startInterval, TimeSpan delayInterval)
        {
            ThreadingTimerEx.ValidateTimerInterval(startInterval,
                                                   "Specified delay {0} is out of the range of TimeSpan.TotalMilliseconds");

            ThreadingTimerEx.ValidateTimerInterval(delayInterval,
                                                   "Specified delay {0} is out of the range of TimeSpan.TotalMilliseconds");

            // Validates both intervals and converts them as the two-interval Schedule overload
            // does.
            return fiber.ScheduleOnInterval(action, Convert.ToInt64(startInterval.TotalMilliseconds), Convert.ToInt64(delayInterval.TotalMilliseconds));
        }

        /// <summary>
        /// Subscribes to a channel but can only run once. When it runs, the channel is disconnected
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="channel"></param>
        /// <param name="executor"></param>
        /// <param name="action"></param>
        public static void SubscribeOnce<T>(this IChannel<T> channel, IDisposingExecutor executor, Action<T> action)
        {
            var ran = false;
            IUnsubscriber subscriber = null;
            // The subscriber variable is assigned after Subscribe returns, and the closure reads
            // it on the first message; ran keeps messages already queued before disposal from
            // running the action again.
            subscriber = channel.Subscribe(executor, t =>
                                                {
                                                    if (!ran)
                                                    {
                                                        subscriber.Dispose();
                                                        action(t);
                                                        ran = true;
                                                    }
                                                });
        }

        public static void SubscribeOnProducerThreadOnce<T>(this IChannel<T> channel, Action<T> action)
        {
            var ran = 0;
            IUnsubscriber subscriber = null;
            subscriber = channel.SubscribeOnProducerThreads(t =>
            {
                // Producer threads can deliver at the same time, so Exchange lets only the first
                // caller see 0 and run the action.
                if (System.Threading.Interlocked.Exchange(ref ran, 1) == 0)
                {
                    subscriber.Dispose();
                    action(t);
                }
            });
        }

        /// <summary>
        /// Checks if object contains any of args.
        /// </summary>
        /// <typeparam name="T">Type of object and arguments.</typeparam>
        /// <param name="obj">Object which is to be compared against</param>
        /// <param name="args">Array of objects to compare with object</param>
        /// <returns>If any of the arguments is equal to object, return true; otherwise false.</returns>
        public static bool IsAny<T>(this T obj, params T[] args)
        {
            // Uses the default equality for T; an empty args array gives false.
            return Array.IndexOf(args, obj) >= 0;
        }

        public static bool IsWhiteSpace(this string str)
        {
            // Null and empty strings count as not whitespace; " \t" gives true and " a" gives
            // false.
            if (str == null) return false;
            if (str == string.Empty) return false;
            foreach (char t in str)
            {
                if (!char.IsWhiteSpace(t))
                    return false;
            }
            return true;
        }

        public static string ToStringOrNull(this DateTime? dateTime, string format)
        {
            // A missing value gives null rather than empty text.
            if (dateTime != null)
            {
                return dateTime.Value.ToString(format);
            }
            return null;
        }

        public static ReadOnlyDictionary<TKey, TValue> AsReadOnly<TKey, TValue>(this IDictionary<TKey, TValue> dict)
        {
            // The result wraps dict rather than copying it, so later changes to dict show through
            // it.
            return new ReadOnlyDictionary<TKey, TValue>(dict);
        }

        public static HashSet<T> ToHashSet<T>(
            this IEnumerable<T> source, IEqualityComparer<T> comparer = null)
        {
            // A null comparer makes HashSet use the default equality for T.
            return new HashSet<T>(source, comparer);
        }

        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
        {
            return new ObservableCollection<T>(source);
        }

        public static bool Remove<TKey, TValue>(this ConcurrentDictionary<TKey, TValue> concurrentDictionary, TKey key)
        {
            TValue ignored;
            // The removed value is discarded; the result is false when the key is absent.
            return concurrentDictionary.TryRemove(key, out ignored);
        }
    }
}
