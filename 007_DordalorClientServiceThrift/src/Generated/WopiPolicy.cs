/*
 * Gives the policy state, where Unknown is 0 and thus the default.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

using log4net;

namespace Dordalor.Client.Service.Thrift.Generated
{
  public enum WopiPolicy
  {
    Unknown = 0,
    Enabled = 1,
    Disabled = 2,
  }
}
