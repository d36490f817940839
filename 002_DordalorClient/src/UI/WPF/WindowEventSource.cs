using System;
using System.Runtime.InteropServices;
using Dordalor.Client.Drive.Interop;

namespace Dordalor.Client.UI.WPF
{
    /// <summary>
    /// A system event source implementation for <see cref="NativeMethods.WINEVENT_OUTOFCONTEXT"/> window events.
    /// </summary>
    public sealed class WindowEventSource : SystemEventSource<WindowMessageEventArgs>
    {
        #region Members
        /// <summary>
        /// Both bounds are checked by the constructor so that 1 &lt;= eventTypeMin &lt;=
        /// eventTypeMax &lt;= Int32.MaxValue always holds once construction succeeds.
        /// </summary>
        private readonly uint eventTypeMin;
        private readonly uint eventTypeMax;
        #endregion

        #region Construction
        /// <summary>
        /// Instantiates a new instance of this class.
        /// </summary>
        /// <param name="eventTypeMin">The mimimum event type value to subscribe to.</param>
        /// <param name="eventTypeMax">The maximum event type value to subscribe to.</param>
        public WindowEventSource(uint eventTypeMin, uint eventTypeMax)
        {
            if (eventTypeMin < 1)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(eventTypeMin),
                    eventTypeMin,
                    "Must be a positive number.");
            }

            // Values above Int32.MaxValue are rejected even though the parameter is unsigned, so
            // the top half of the uint range can never be subscribed to.
            if (eventTypeMax > Int32.MaxValue)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(eventTypeMax),
                    eventTypeMax,
                    "Must be an unsigned 32-bit integer (less than or equal to " + Int32.MaxValue + ").");
            }

            // A single event type is allowed by passing the same value for both bounds.
            if (eventTypeMax < eventTypeMin)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(eventTypeMax),
                    eventTypeMax,
                    "Must be greater than or equal to " + nameof(eventTypeMin) + ".");
            }

            this.eventTypeMin = eventTypeMin;
            this.eventTypeMax = eventTypeMax;
        }

        #endregion

        #region Methods

        /// <see cref="SystemEventSource{TArgs}.CreateEventSource"/>
        protected override Tuple<GCHandle, SafeHandle> CreateEventSource()
        {
            // The delegate is pinned by a GCHandle because native code keeps calling it after this
            // method returns; without the handle the collector could reclaim it and the hook would
            // call into freed memory.
            GCHandle handle = GCHandle.Alloc(new NativeMethods.WINEVENTPROC(this.WinEventProc));
            SafeWindowEventHookHandle hook = NativeMethods.SetWinEventHook(
                this.eventTypeMin,
                this.eventTypeMax,
                IntPtr.Zero,
                (NativeMethods.WINEVENTPROC)handle.Target,
                0,
                0,
                NativeMethods.WINEVENT_OUTOFCONTEXT);
            // The caller receives both handles and is expected to free the GCHandle only after the
            // hook is unhooked, otherwise events could still arrive on a collected delegate.
            return Tuple.Create<GCHandle, SafeHandle>(handle, hook);
        }

        /// <see cref="SystemEventSource{TArgs}.UnhookEventSource"/>
        protected override void UnhookEventSource(SafeHandle handle)
        {
            // Failures are swallowed because this can run during finalization, where a thrown
            // exception would end the process.
            try
            {
                NativeMethods.UnhookWinEvent(handle.DangerousGetHandle());
            }
            catch
            {
                // eat exceptions -- this is a finalization method
            }
        }

        /// <summary>
        /// Runs for every matching window event, so any slow work here delays the callback for each
        /// event.
        /// </summary>
        private void WinEventProc(
            IntPtr hWinEventHook,
            UInt32 eventType,
            IntPtr hWnd,
            Int32 idObject,
            Int32 idChild,
            UInt32 dwEventThread,
            UInt32 dwmsEventTime)
        {
            // while the Event Timestamp is documented as dwmsEventTime it's actually read
            // as an Int32 since that type is CLS-compliant while UInt32 is not.

            Int32 timestamp = (Int32)dwmsEventTime;

            this.OnEventRaised(
                new WindowMessageEventArgs(
                    timestamp,
                    eventType,
                    hWnd,
                    idObject,
                    idChild));
        }
        #endregion
    }
}
