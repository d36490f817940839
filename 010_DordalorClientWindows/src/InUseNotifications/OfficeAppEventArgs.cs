/*
 * Immutable event data naming an Office application type and the process id of the app instance
 * the event concerns.
 */
using System;
using Dordalor.Client.InUseNotifications;

namespace Dordalor.Client.Windows.InUseNotifications
{
  public class OfficeAppEventArgs : EventArgs
  {
    private readonly uint appProcessId;
    private readonly OfficeAppType appType;

    public OfficeAppEventArgs(uint appProcessId, OfficeAppType appType)
    {
      this.appProcessId = appProcessId;
      this.appType = appType;
    }

    public uint AppProcessId
    {
      get { return appProcessId; }
    }

    public OfficeAppType AppType
    {
      get { return appType; }
    }
  }
}
