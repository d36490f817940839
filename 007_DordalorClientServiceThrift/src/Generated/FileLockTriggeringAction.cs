/**
 * Generated from idl/Client.Service.thrift by idl/gen.py; edit the .thrift file, not this one.
 */
using System;
using System.Collections.Generic;
using Thrift.Collections;
using Thrift.Protocol;

namespace Dordalor.Client.Service.Thrift.Generated
{
  public enum FileLockTriggeringAction
  {
    Unknown = 0,
    WinClientAppTab = 1,
    WinClientShellMenu = 2,
    UserRequested = 3,
  }
}
