using System;
using Dordalor.Client.Drive.Interop;

namespace Dordalor.Client.UI.WPF
{
    /// <summary>
    /// Provides event information for all possible Window events.
    /// </summary>
    public sealed class WindowMessageEventArgs : SystemEventArgs
    {
        #region Construction
        /// <summary>
        /// Internal so only the event source inside this assembly builds these arguments from hook
        /// callback values.
        /// </summary>
        internal WindowMessageEventArgs(
            Int32 timestamp, 
            UInt32 type, 
            IntPtr windowHandle, 
            Int32 objectId, 
            Int32 childId) : base(timestamp)
        {
            // Values are stored exactly as the hook delivered them; no validation is done, so zero
            // or negative object and child ids pass through unchanged.
            this.Type = type;
            this.WindowHandle = windowHandle;
            this.ObjectId = objectId;
            this.ChildId = childId;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Identifies the child object (if any) that triggered the event.
        /// </summary>
        public Int32 ChildId { get; }

        /// <summary>
        /// Identifies the sub-object (if any) that triggered the event.
        /// </summary>
        public Int32 ObjectId { get; }

        /// <summary>
        /// Identifies the event type as documented by Microsoft in 
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/dd318066.aspx
        /// </summary>
        public UInt32 Type { get; }

        /// <summary>
        /// Identifies the window that triggered the event.
        /// </summary>
        public IntPtr WindowHandle { get; }
        #endregion
    }
}
