/**
 * Generated from idl/Client.Service.thrift by idl/gen.py; edit the .thrift file, not this one.
 */
using System;
using System.Collections.Generic;
using Thrift.Collections;
using Thrift.Protocol;

namespace Dordalor.Client.Service.Thrift.Generated
{
  public enum InUseState
  {
    Offline = 0,
    Synced = 1,
    Syncing = 2,
    EditedLocally = 3,
    EditedRemotely = 4,
    Warning = 5,
    Issue = 6,
    NotInDordalor = 7,
    Branching = 8,
  }
}
