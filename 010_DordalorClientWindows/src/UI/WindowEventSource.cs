/*
 * Hooks system window events whose types fall in a fixed range and turns each callback into a
 * WindowMessageEventArgs raised through the base class's EventRaised event. The constructor checks
 * and stores the range, CreateEventSource installs the hook for it, and WinEventProc forwards each
 * event the hook delivers.
 */
using System;
using Dordalor.Client.Windows.Interop;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Windows.UI
{
    /// <summary>
    /// Windows event to detect that a window has been opened.
    /// </summary>
    public sealed class WindowEventSource : SystemEventSource<WindowMessageEventArgs>
    {
        /// <summary>
        /// Event type minimum limit
        /// </summary>
        private readonly uint eventTypeMin;

        /// <summary>
        /// Event type maximum limit
        /// </summary>
        private readonly uint eventTypeMax;

        /// <summary>
        /// Initializes a new instance of the <see cref="WindowEventSource"/> class.
        /// </summary>
        public WindowEventSource(uint eventTypeMin, uint eventTypeMax)
        {
            // Together the three checks enforce 1 <= eventTypeMin <= eventTypeMax <= 0x7FFFFFFF; a
            // range such as (5, 3) fails the third check.
            if (eventTypeMin < 1)
                throw new ArgumentOutOfRangeException(nameof(eventTypeMin), eventTypeMin,
                    "Event type must be greater than or equal to 0x00000001");

            if (eventTypeMax > 0x7fffffff)
                throw new ArgumentOutOfRangeException(nameof(eventTypeMax), eventTypeMax,
                    "Event type must be less than or equal to 0x7FFFFFFF");

            if (eventTypeMax < eventTypeMin)
                throw new ArgumentOutOfRangeException(nameof(eventTypeMax), eventTypeMax,
                    "The highest event type must be greater than or equal to the lowest event type");

            this.eventTypeMin = eventTypeMin;
            this.eventTypeMax = eventTypeMax;
        }

        protected override Tuple<GCHandle, SafeHandle> CreateEventSource()
        {
            var proc = new NativeMethods.WINEVENTPROC(WinEventProc);
            // The GCHandle keeps the delegate from being garbage-collected while native code can
            // still call it through the hook.
            var handle = GCHandle.Alloc(proc);

            // With no module handle, process id 0 and thread id 0, the hook receives events from
            // all processes and threads.
            var hookHandle = NativeMethods.SetWinEventHook(eventTypeMin, eventTypeMax, IntPtr.Zero,
                                                           proc, 0, 0, 0);
            return Tuple.Create(handle, (SafeHandle)hookHandle);
        }

        /// <summary>
        /// Raises the <see cref="SystemEventSource{TEventArgs}.EventRaised"/> event
        /// </summary>
        private void WinEventProc(IntPtr hWinEventHook, uint eventType, IntPtr hWnd, int idObject, int idChild, uint dwEventThread, uint dwmsEventTime)
        {
            // An unchecked cast, so tick values above int.MaxValue wrap to negative; for example,
            // 0x80000000 becomes -2147483648.
            var timestamp = (int)dwmsEventTime;
            OnEventRaised(new WindowMessageEventArgs(timestamp, eventType, hWnd, idObject, idChild));
        }
    }
}
