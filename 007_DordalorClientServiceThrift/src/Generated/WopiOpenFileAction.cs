using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

using log4net;

namespace Dordalor.Client.Service.Thrift.Generated
{
  //Must be kept in sync with WopiOpenFileAction
  public enum WopiOpenFileAction
  {
    /// <summary>
    /// OpenAppTab is zero, so an unset action falls back to OpenAppTab.
    /// </summary>
    OpenAppTab = 0,
    OpenRightClickTopLevel = 1,
    OpenRightClickSubMenu = 2,
    EditViaDesktopApplication = 3,
  }
}
