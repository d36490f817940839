using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

using log4net;

namespace Dordalor.Client.Service.Thrift.Generated
{
  //Must be kept in sync with SystemSettingsPolicy.SystemSettingsPolicyType
  public enum SystemSettingsPolicyType
  {
    /// <summary>
    /// User is zero, so a default value selects user scope, not computer.
    /// </summary>
    User = 0,
    Computer = 1,
  }
}
