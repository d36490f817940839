/**
 * Generated from idl/Client.Service.thrift by idl/gen.py; edit the .thrift file, not this one.
 */
using System;
using System.Collections.Generic;
using Thrift.Collections;
using Thrift.Protocol;

namespace Dordalor.Client.Service.Thrift.Generated
{
  public enum ClientAutoUpdatePolicy
  {
    Unknown = 0,
    None = 1,
    CriticalOnly = 2,
    All = 3,
  }
}
