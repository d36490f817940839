/*
 * Holds one process-wide named channel for in-use badge visibility changes. The public setter
 * replaces the shared channel for all later readers.
 */
using Retlang.Channels;
using Dordalor.Client.Threading;

namespace Dordalor.Client.Windows.InUseNotifications
{
  public static class InUseBadgeEvents
  {
    private static IChannel<InUseBadgeVisibilityChangeEventArgs> visibilityChanged = new NamedChannel<InUseBadgeVisibilityChangeEventArgs>("VisibilityChanged");

    public static IChannel<InUseBadgeVisibilityChangeEventArgs> VisibilityChanged
    {
      get { return visibilityChanged; }
      set { visibilityChanged = value; }
    }
  }
}
