using System;
using System.Runtime.InteropServices;
using System.Windows.Input;
using Dordalor.Client.Windows.Input;

namespace Dordalor.Client.Input
{
    /// <summary>
    /// Keyboard input of the whole desktop, from a low-level keyboard hook: the key and whether it went
    /// down or up.
    /// </summary>
    public sealed class KeyboardEventSource : LowLevelHookEventSource<KeyboardInputEventArgs>
    {
        private const int WH_KEYBOARD_LL = 13;

        public KeyboardEventSource()
            : base(WH_KEYBOARD_LL)
        {
        }

        protected override void OnInput(int message, IntPtr data)
        {
            var hookStruct = (KBDLLHOOKSTRUCT)Marshal.PtrToStructure(data, typeof(KBDLLHOOKSTRUCT));
            this.OnEventRaised(new KeyboardInputEventArgs((int)hookStruct.time, (KeyboardInputType)message, KeyInterop.KeyFromVirtualKey((int)hookStruct.vkCode)));
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct KBDLLHOOKSTRUCT
        {
            public uint vkCode;
            public uint scanCode;
            public uint flags;
            public uint time;
            public IntPtr dwExtraInfo;
        }
    }
}
