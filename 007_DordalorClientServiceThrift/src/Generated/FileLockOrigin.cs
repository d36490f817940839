/**
 * Generated from idl/Client.Service.thrift by idl/gen.py; edit the .thrift file, not this one.
 */
using System;
using System.Collections.Generic;
using Thrift.Collections;
using Thrift.Protocol;

namespace Dordalor.Client.Service.Thrift.Generated
{
  public enum FileLockOrigin
  {
    MeOnThisDevice = 0,
    MeOnOtherDevice = 1,
    OfficeOnline = 2,
    OtherUser = 3,
    OtherApplication = 4,
    Admin = 5,
  }
}
