using System;
using System.Runtime.InteropServices;
using System.Windows;
using Dordalor.Client.Windows.Input;

namespace Dordalor.Client.Input
{
    /// <summary>
    /// Mouse input of the whole desktop, from a low-level mouse hook. Filter, when set, picks the events
    /// that are raised.
    /// </summary>
    public sealed class MouseEventSource : LowLevelHookEventSource<MouseInputEventArgs>
    {
        /// <summary>
        /// The Windows hook id for the low-level mouse hook; the base installs the hook with it.
        /// </summary>
        private const int WH_MOUSE_LL = 14;

        public MouseEventSource()
            : base(WH_MOUSE_LL)
        {
        }

        /// <summary>
        /// Runs for every mouse event, moves included. Null raises them all.
        /// </summary>
        public Func<MouseInputEventArgs, bool> Filter { get; set; }

        /// <summary>
        /// True for a button pressed or released.
        /// </summary>
        public static bool IsMouseClickEvent(MouseInputEventArgs e)
        {
            switch (e.Type)
            {
                case Windows.Input.MouseInputType.LeftButtonDown:
                case Windows.Input.MouseInputType.LeftButtonUp:
                case Windows.Input.MouseInputType.RightButtonDown:
                case Windows.Input.MouseInputType.RightButtonUp:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The hook's message number is cast straight to MouseInputType, so that enum's values must
        /// equal the Windows mouse message numbers.
        /// </summary>
        protected override void OnInput(int message, IntPtr data)
        {
            var hookStruct = (MSLLHOOKSTRUCT)Marshal.PtrToStructure(data, typeof(MSLLHOOKSTRUCT));
            // time is unsigned; the cast to int turns values above int.MaxValue negative. For
            // millisecond ticks that is after about 24.9 days (2^31 ms).
            var e = new MouseInputEventArgs((int)hookStruct.time, (Windows.Input.MouseInputType)message, new Point(hookStruct.x, hookStruct.y));
            if (this.Filter == null || this.Filter(e))
            {
                this.OnEventRaised(e);
            }
        }

        /// <summary>
        /// Must match the native layout field by field: the point's x and y, then mouseData, flags,
        /// time and dwExtraInfo. Reordering makes PtrToStructure fill the wrong fields.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct MSLLHOOKSTRUCT
        {
            public int x;
            public int y;
            public uint mouseData;
            public uint flags;
            public uint time;
            public IntPtr dwExtraInfo;
        }
    }
}
