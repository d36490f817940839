/*
 * Holds a process-wide named channel on which in-use badge visibility changes are sent, together
 * with the arguments carried over it. Arguments can only be built through two factories: a hidden
 * one carries a zero handle and no sync path, while a visible one carries both.
 */
using Retlang.Channels;
using Dordalor.Client.Threading;

namespace Dordalor.Client.InUseNotifications
{
    public static class InUseBadgeEvents
    {
        /// <summary>
        /// The channel is static and settable. Assigning a new channel through the setter redirects
        /// every later publish or subscribe that reads VisibilityChanged.
        /// </summary>
        private static IChannel<InUseBadgeVisibilityChangeEventArgs> visibilityChanged =
            new NamedChannel<InUseBadgeVisibilityChangeEventArgs>(
                "InUseBadgeVisibilityChangeEvent");

        public static IChannel<InUseBadgeVisibilityChangeEventArgs> VisibilityChanged {
            get { return visibilityChanged; }
            set { visibilityChanged = value; }
        }
    }

    public sealed class InUseBadgeVisibilityChangeEventArgs : System.EventArgs
    {
        private readonly Dordalor.Client.Cache.SyncPath syncPath;
        private readonly System.IntPtr windowHandle;
        private readonly InUseBadgeVisibility visibility;

        /// <summary>
        /// The constructor is private, so the only possible combinations are those produced by
        /// CreateHidden and CreateVisible.
        /// </summary>
        private InUseBadgeVisibilityChangeEventArgs(
            InUseBadgeVisibility visibility,
            System.IntPtr windowHandle,
            Dordalor.Client.Cache.SyncPath syncPath)
        {
            this.visibility = visibility;
            this.windowHandle = windowHandle;
            this.syncPath = syncPath;
        }

        /// <summary>
        /// Hidden needs no window or path, so WindowHandle is IntPtr.Zero and SyncPath is null.
        /// Check Visibility before reading either one.
        /// </summary>
        public static InUseBadgeVisibilityChangeEventArgs CreateHidden()
        {
            return new InUseBadgeVisibilityChangeEventArgs(
                InUseBadgeVisibility.Hidden,
                System.IntPtr.Zero,
                null);
        }

        /// <summary>
        /// No argument is checked, so a zero handle or a null syncPath is stored as given.
        /// </summary>
        public static InUseBadgeVisibilityChangeEventArgs CreateVisible(
            System.IntPtr windowHandle,
            Dordalor.Client.Cache.SyncPath syncPath)
        {
            return new InUseBadgeVisibilityChangeEventArgs(
                InUseBadgeVisibility.Visible,
                windowHandle,
                syncPath);
        }

        public Dordalor.Client.Cache.SyncPath SyncPath { get { return syncPath; } }
        public System.IntPtr WindowHandle { get { return windowHandle; } }
        public InUseBadgeVisibility Visibility { get { return visibility; } }
    }
}
