using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

using log4net;

namespace Dordalor.Client.Service.Thrift.Generated
{
  //This enum is sent over thrift to all clients and should always be kept in sync with UINotificationMode in Core.csproj
  public enum UserNotificationMode
  {
    /// <summary>
    /// Once is zero, so a default value means Once rather than None.
    /// </summary>
    Once = 0,
    Periodic = 1,
    Implicit = 2,
    None = 3,
  }
}
