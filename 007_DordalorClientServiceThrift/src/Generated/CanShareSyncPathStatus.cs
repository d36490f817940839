/**
 * Generated from idl/Client.Service.thrift by idl/gen.py; edit the .thrift file, not this one.
 */
using System;
using System.Collections.Generic;
using Thrift.Collections;
using Thrift.Protocol;

namespace Dordalor.Client.Service.Thrift.Generated
{
  /// <summary>
  /// Each member travels as a 32-bit integer, so existing numbers must stay fixed; renumbering
  /// breaks peers built from the older definition.
  /// </summary>
  public enum CanShareSyncPathStatus
  {
    True = 0,
    ContainsSyncPoint = 1,
    NotOwner = 2,
    Excluded = 3,
    NotFound = 4,
    CanNotShareDefaultSyncpointLocation = 5,
    CanNotShareFromExternalDrive = 6,
    CanNotShareFromNetworkDrive = 7,
    NotSubmitted = 8,
    NotAllowedByPolicy = 9,
    DlpProtected = 10,
    AvsProtected = 11,
    LimitExceeded = 12,
    UnconfirmedUsersNotAllowed = 13,
    NetworkError = 14,
    Unknown = 15,
  }
}
