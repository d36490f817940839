/**
 * Generated from idl/Client.Service.thrift by idl/gen.py; edit the .thrift file, not this one.
 */
using System;
using System.Collections.Generic;
using Thrift.Collections;
using Thrift.Protocol;

namespace Dordalor.Client.Service.Thrift.Generated
{
  public enum DriveState
  {
    NotMounted = 0,
    Mounted = 1,
    Unmounting = 2,
    Unmounted = 3,
    SyncDriveWeb = 4,
  }
}
