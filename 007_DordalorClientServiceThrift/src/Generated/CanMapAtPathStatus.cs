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
  /// This is carried as a raw I32 in CanMapAtPathResult, so peers must agree on the numbers, not
  /// the names. Also, 0 (True) is the default value.
  /// </summary>
  public enum CanMapAtPathStatus
  {
    True = 0,
    Invalid = 1,
    Excluded = 2,
    CanNotMapDefaultSyncpointLocation = 3,
    ContainsSyncPoint = 4,
    ContainedInSyncPoint = 5,
    CanNotMapFromExternalDrive = 6,
    CanNotMapFromNetworkDrive = 7,
    AccessDenied = 8,
    FolderNameTooLong = 9,
    FolderNameContainsSlash = 10,
    ChildAlreadyMapped = 11,
    CanNotMapLocalSyncPointInDordalorDrive = 12,
    CanNotMapDriveSyncPointOnLocalDrive = 13,
    CanNotMapLocalSyncpoints = 14,
    SharingLimitExceeded = 15,
    NotConfirmedByService = 16,
    ServerError = 17,
  }
}
