using System;
using Dordalor.Client.Windows.Interop;

namespace Dordalor.Client.Windows.UI
{
    /// <summary>
    /// <see cref="EventArgs"/> with information about a window message
    /// </summary>
    public sealed class WindowMessageEventArgs : SystemEventArgs
    {
        /// <summary>
        /// ID of the child
        /// </summary>
        private readonly int childId;

        /// <summary>
        /// ID of the object
        /// </summary>
        private readonly int objectId;

        /// <summary>
        /// Event type
        /// </summary>
        private readonly uint type;

        /// <summary>
        /// Handle of the window
        /// </summary>
        private readonly IntPtr windowHandle;

        /// <summary>
        /// Internal so that only the event source creates these arguments. All values are stored
        /// unchanged from the native callback.
        /// </summary>
        internal WindowMessageEventArgs(int timestamp, uint type, IntPtr windowHandle, int objectId, int childId) : base(timestamp)
        {
            this.type = type;
            this.windowHandle = windowHandle;
            this.objectId = objectId;
            this.childId = childId;
        }

        /// <summary>
        /// Gets ID of the child
        /// </summary>
        public int ChildId
        {
            // Child id as given by the native callback, with no translation.
            get
            {
                return childId;
            }
        }

        /// <summary>
        /// Gets ID of the object (value is not unique across all windows)
        /// </summary>
        public int ObjectId
        {
            // Object id as given by the native callback. The same value can occur in different
            // windows.
            get
            {
                return objectId;
            }
        }

        /// <summary>
        /// Gets event type
        /// </summary>
        public uint Type
        {
            // The event type, inside the range the source was created with.
            get
            {
                return type;
            }
        }

        /// <summary>
        /// Gets handle of the window
        /// </summary>
        public IntPtr WindowHandle
        {
            // Handle as given by the callback; it may be zero for events with no window.
            get
            {
                return windowHandle;
            }
        }
    }
}
