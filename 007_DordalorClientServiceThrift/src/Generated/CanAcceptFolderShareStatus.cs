/**
 * Generated from idl/Client.Service.thrift by idl/gen.py; edit the .thrift file, not this one.
 */
using System;
using System.Collections.Generic;
using Thrift.Collections;
using Thrift.Protocol;

namespace Dordalor.Client.Service.Thrift.Generated
{
  public enum CanAcceptFolderShareStatus
  {
    ReadWrite = 0,
    ReadOnly = 1,
    ExternalUsersNotAllowed = 2,
    SyncdriveOnly = 3,
    PaidAccountsOnly = 4,
    UnconfirmedUsersNotAllowed = 5,
    False = 6,
  }
}
