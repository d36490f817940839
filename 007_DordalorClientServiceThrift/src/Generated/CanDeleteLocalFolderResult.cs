/**
 * Generated from idl/Client.Service.thrift by idl/gen.py; edit the .thrift file, not this one.
 */
using System;
using System.Collections.Generic;
using Thrift.Collections;
using Thrift.Protocol;

namespace Dordalor.Client.Service.Thrift.Generated
{
  public enum CanDeleteLocalFolderResult
  {
    True = 0,
    NotLocalFolder = 1,
    SpecialFolder = 2,
    UserProfileFolder = 3,
    SyncPointNotFound = 4,
    WillRemoteWipe = 5,
  }
}
