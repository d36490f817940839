/*
 * Immutable event data saying whether an in-use badge is shown. The constructor is private, so
 * instances come only from the two factory methods.
 */
using System;
using Dordalor.Client.Cache;

namespace Dordalor.Client.Windows.InUseNotifications
{
  public sealed class InUseBadgeVisibilityChangeEventArgs : EventArgs
  {
    private readonly SyncPath syncPath;
    private readonly IntPtr windowHandle;
    private readonly InUseBadgeVisibility visibility;

    private InUseBadgeVisibilityChangeEventArgs(InUseBadgeVisibility visibility, IntPtr windowHandle, SyncPath syncPath)
    {
      this.visibility = visibility;
      this.windowHandle = windowHandle;
      this.syncPath = syncPath;
    }


    /// <summary>
    /// Hidden events carry IntPtr.Zero and a null SyncPath, so handlers should check Visibility
    /// before using WindowHandle or SyncPath.
    /// </summary>
    public static InUseBadgeVisibilityChangeEventArgs CreateHidden()
    {
      return new InUseBadgeVisibilityChangeEventArgs(InUseBadgeVisibility.Hidden, IntPtr.Zero, null);
    }

    /// <summary>
    /// The handle and path are stored as given, with no null or zero checks.
    /// </summary>
    public static InUseBadgeVisibilityChangeEventArgs CreateVisible(IntPtr windowHandle, SyncPath syncPath)
    {
      return new InUseBadgeVisibilityChangeEventArgs(InUseBadgeVisibility.Visible, windowHandle, syncPath);
    }

    public SyncPath SyncPath
    {
      get { return syncPath; }
    }

    public IntPtr WindowHandle
    {
      get { return windowHandle; }
    }

    public InUseBadgeVisibility Visibility
    {
      get { return visibility; }
    }
  }
}
